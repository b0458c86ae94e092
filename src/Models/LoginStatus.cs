/*
 * Event data that reports whether a login succeeded, with a text description.
 */
using System;

namespace OmmBase.Models
{
    public class LoginStatus : EventArgs
    {
        public bool isSuccess { get; set; }
        public string description { get; set; }
    }
}
