/*
 * Editor-created asset listing sub-event ids; CristmasEventManager loads it and warms one manager
 * per entry, in list order.
 */
using System.Collections.Generic;
using DradaNo.Base;
using UnityEngine;

namespace DradaNo.Cristmas.Data
{
    [CreateAssetMenu(fileName = "CristmasEventDatabase", menuName = "Game Events/Cristmas Event Database")]
    public class CristmasEventDatabase : ScriptableObject
    {
        [SerializeField] private List<SubEventId> subEventList;

        public List<SubEventId> SubEventList => subEventList;
    }
}
