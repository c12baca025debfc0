/*
 * Exception carrying a prebuilt message; Options.Validate throws it listing every invalid setting.
 */
using System;

namespace SiteSurvey
{
    public class InvalidObjectException : Exception
    {
        public InvalidObjectException(string msg) : base(msg)
        {
        }
    }
}
