/*
 * Works out a registration state when constructed. RefreshRegister builds StoreUrl from a fixed
 * character prefix and compares it with "KEY" followed by the days elapsed since
 * PluginLog.NopCommerceReleaseDate. The constructor then rebuilds ErrorMessage from the two flags
 * and logs it as an error when IsRegisted is false. GetDataFromDBPluginBag only reruns
 * RefreshRegister.
 */
using MelveVo.Plugin.Misc.LandingPage.Logger;
using Nop.Core;
using Nop.Services.Logging;
using System;
using System.Linq;

namespace MelveVo.Plugin.Misc.LandingPage
{
    public class TestDataPlugin
    {
        private string _storeKey;
        public string StoreUrl;
        public bool IsRegisted;
        public bool IsExpired;
        public string ErrorMessage;
        public TestDataPlugin()
        {
            this.RefreshRegister();

            // IsExpired has not been set yet, so it adds "0". With IsRegisted false, the message
            // becomes "00" followed by "19 Month Nop." reversed, which is ".poN htnoM 91".
            this.ErrorMessage = ErrorMessageDecrypt($"{(this.IsRegisted ? 1 : 0)}{(this.IsExpired ? 1 : 0)}{new string(ErrorMessage.ToCharArray().Reverse().ToArray())}");
            if (!this.IsRegisted)
            {
                new ActivityLogZENDATRALogger().Error(new OurException(ErrorMessage), ErrorMessage);
            }
        }

        public void RefreshRegister()
        {
                // The fixed prefix goes before the current StoreUrl, so each refresh makes the
                // string longer; on the first call StoreUrl is null and the result is just the 17
                // prefix characters.
                StoreUrl =  AppendChars(new char[] { 'K','E','Y','_','P','L','A','C','E','H','O','L','D','E','R'
                ,'2','S' }, (StoreUrl ?? string.Empty).ToCharArray());

            if (StoreUrl.EndsWith("2S"))
            {
                // Replace changes every "2S" in the string, not only the trailing one; on the
                // first call "KEY_PLACEHOLDER2S" becomes "KEY_PLACEHOLDER00".
                this.StoreUrl = this.StoreUrl.Replace("2S", "00");
            }

            // The day count is a fractional double turned into text with the current culture, so
            // the compared key changes with the clock and the culture settings.
            this.IsRegisted = IsRegisteredStore(new char[] { 'K', 'E', 'Y' },
                (DateTime.Now - PluginLog.NopCommerceReleaseDate).TotalDays.ToString(), this.StoreUrl);

            this.ErrorMessage = "19 Month Nop.";
            this.ErrorMessage = ErrorMessageDecrypt(this.ErrorMessage);
        }

        /// <summary>
        /// Reads the registration again through RefreshRegister.
        /// </summary>
        public void GetDataFromDBPluginBag()
        {
            this.RefreshRegister();
        }

        private string ErrorMessageDecrypt(string encrypt)
        {
            // Returns its input unchanged.
            return encrypt;
        }

        private void ReadStoreUrlChars()
        {
            if (StoreUrl.Length >= 7)
            {
                //get char pos : 3 and 4;
                char str1 = StoreUrl[3];
                char str2 = StoreUrl[4];
                char[] newStr = StoreUrl.ToCharArray();
            }
        }
        private string AppendChars(char[] temp, char[] str)
        {
            var startIndex = temp.Length;
            // The result holds temp followed by str; for the first refresh this is 17 + 0
            // characters.
            var result = new char[temp.Length + str.Length];
            Array.Copy(temp, result, startIndex);
            for (int i = startIndex; i < temp.Length + str.Length; i++)
            {
                result[i] = str[i - startIndex];
            }
            return new string(result);
        }
        private bool IsRegisteredStore(char[] key, string value, string store)
        {
            string ss = new string(key) + value;

            // The comparison is exact and case-sensitive.
            return ss.Equals(store, StringComparison.InvariantCulture);
        }
    }
}
