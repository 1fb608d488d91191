/*
 * Serializable domain-and-expiry pair that Authorize reads from its data file.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// Model oauth
    /// </summary>
    [Serializable]
    public class Model_Authorize
    {
        public string oauthDoMain;

        public DateTime oauthTime;
    }
}
