/*
 * All is 0 and None is 5, following declaration order.
 */
using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// The different loglevels.
    /// </summary>
    public enum Loglevels
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
