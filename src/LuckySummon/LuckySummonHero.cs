/*
 * Serializable pair of a HeroId and a float rate; with no accessors, the fields can be set only by
 * the constructor or by Unity serialization.
 */
using System;
using Hero.Data;
using UnityEngine;

namespace LuckySummon
{
    [System.Serializable]
    public class LuckySummonHero
    {
        [SerializeField] private HeroId _heroId;
        [SerializeField] private float _rate;

        public LuckySummonHero(HeroId heroId, float rate)
        {
            this._heroId = heroId;
            this._rate = rate;
        }
    }
}
