/*
 * Plain data holders for a gift-code reply (status, message, bonus text) and an array of key-value
 * reward pairs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public class ReceivedGiftCodeMessage
    {
        public int status;
        public string message;
        public string bonus;
    }

    public class ListGiftCodeReward
    {
        public KeyValuePair<object, object>[] listReward;
    }
}
