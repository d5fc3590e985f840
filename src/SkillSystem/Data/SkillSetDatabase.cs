/*
 * Maps each hero id to a BaseSkillSet built from a fixed list of skill data paths, and answers
 * skill and skill text lookups through it. Each path array holds relative entries under a hero
 * folder. The constructor first prefixes every array in place with PrefixDataPath, then hands the
 * arrays to BaseSkillSet and registers them by HeroId. GetSkillData and GetSkillTextData only
 * forward to the registered set, so every lookup depends on the constructor having registered that
 * id.
 */
using System.Collections.Generic;
using Common.Utilities;
using Newtonsoft.Json;

namespace SkillSystem.Data
{
    using Hero.Data;
    using Hero.Models;
    using Hero.Skills;
    using UnityEngine;

    public class SkillSetDatabase
    {

        /// <summary>
        /// Prepended to every entry by AddPathPrefix, giving full paths under Data/SkillData/.
        /// </summary>
        public static readonly string PrefixDataPath = "Data/SkillData/";

        /// <summary>
        /// Every array keeps the same order: four skill entries, then a TextData entry last.
        /// </summary>
        private readonly string[] _pathSkillAxe =
        {
            "Axe/Berserker",
            "Axe/BattleHunger",
            "Axe/CounterHelix",
            "Axe/CullingBlade",
            "Axe/TextData"
        };

        private readonly string[] _pathSkillChaos =
        {
            "Chaos/ChaosBolt",
            "Chaos/RealityRift",
            "Chaos/ChaosStrike",
            "Chaos/Phantasm",
            "Chaos/TextData"
        };

        private readonly string[] _pathSkillSven =
        {
            "Sven/StormHarmer",
            "Sven/Warcry",
            "Sven/GreatCleave",
            "Sven/GodStrength",
            "Sven/TextData"
        };

        private readonly string[] _pathSkillDrow =
        {
            "Drow/Frost Arrows",
            "Drow/Precision Aura",
            "Drow/Marksmanship",
            "Drow/Gust",
            "Drow/TextData"
        };

        private readonly string[] _pathSkillDk =
        {
            "DK/Breathe Fire",
            "DK/Dragon Tail",
            "DK/Dragon Blood",
            "DK/Elder Dragon Form",
            "DK/TextData"
        };

        private readonly string[] _pathSkillPudge =
        {
            "Pudge/Breathe Fire",
            "Pudge/Dragon Tail",
            "Pudge/Dragon Blood",
            "Pudge/Elder Dragon Form",
            "Pudge/TextData"
        };
        
        private readonly string[] _pathSkillGyo =
        {
            "Gyrocopter/Breathe Fire",
            "Gyrocopter/Dragon Tail",
            "Gyrocopter/Dragon Blood",
            "Gyrocopter/Elder Dragon Form",
            "Gyrocopter/TextData"
        };

        private readonly string[] _pathSkillJugger =
        {
            "Juggnero/Breathe Fire",
            "Juggnero/Dragon Tail",
            "Juggnero/Dragon Blood",
            "Juggnero/Elder Dragon Form",
            "Juggnero/TextData"
        };

        private readonly string[] _pathSkillZeus =
        {
            "Zeus/Breathe Fire",
            "Zeus/Dragon Tail",
            "Zeus/Dragon Blood",
            "Zeus/Elder Dragon Form",
            "Zeus/TextData"
        };       
        /// <summary>
        /// Several arrays from here on hold identical entries but are separate array objects, so
        /// AddPathPrefix prefixes each of them exactly once.
        /// </summary>
        private readonly string[] _pathSkillAM =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };     
        private readonly string[] _pathSkillPA =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };     
        private readonly string[] _pathSkillLina =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };     
        
        private readonly string[] _pathSkillOmini =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };     
        private readonly string[] _pathSkillLycan =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };        
        private readonly string[] _pathSkillWind =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };

        private readonly string[] _pathSkillWaiKing =
        {
            "WraithKing/Breathe Fire",
            "WraithKing/Dragon Tail",
            "WraithKing/Dragon Blood",
            "WraithKing/Elder Dragon Form",
            "WraithKing/TextData"
        };

        /// <summary>
        /// Instance field initializers, including _skillData declared below, run before this body,
        /// so the dictionary exists when the Add calls run.
        /// </summary>
        public SkillSetDatabase()
        {
            // Prefixing runs before any BaseSkillSet is created, so each set receives full paths.
            AddPathPrefix(_pathSkillAxe);
            AddPathPrefix(_pathSkillChaos);
            AddPathPrefix(_pathSkillDrow);
            AddPathPrefix(_pathSkillDk);
            AddPathPrefix(_pathSkillSven);
            AddPathPrefix(_pathSkillPudge);
            AddPathPrefix(_pathSkillJugger);
            AddPathPrefix(_pathSkillGyo);
            AddPathPrefix(_pathSkillZeus);
            AddPathPrefix(_pathSkillWaiKing);
            AddPathPrefix(_pathSkillWind);     
            AddPathPrefix(_pathSkillAM);
            AddPathPrefix(_pathSkillPA);
            AddPathPrefix(_pathSkillLina);
            AddPathPrefix(_pathSkillLycan);
            AddPathPrefix(_pathSkillOmini);
            
            // Dictionary.Add throws on a repeated HeroId, so each id can be registered only once.
            _skillData.Add(HeroId.Axe, new BaseSkillSet(_pathSkillAxe));
            _skillData.Add(HeroId.Chaos, new BaseSkillSet(_pathSkillChaos));
            _skillData.Add(HeroId.Drow, new BaseSkillSet(_pathSkillDrow));
            _skillData.Add(HeroId.DragonKnight, new BaseSkillSet(_pathSkillDk));
            _skillData.Add(HeroId.Seven, new BaseSkillSet(_pathSkillSven));
            _skillData.Add(HeroId.Butcher, new BaseSkillSet(_pathSkillPudge));
            _skillData.Add(HeroId.Jug, new BaseSkillSet(_pathSkillJugger));
            _skillData.Add(HeroId.Gyro, new BaseSkillSet(_pathSkillGyo));
            _skillData.Add(HeroId.Zeus, new BaseSkillSet(_pathSkillZeus));
            _skillData.Add(HeroId.Skeleton, new BaseSkillSet(_pathSkillWaiKing));
            _skillData.Add(HeroId.AntiMage, new BaseSkillSet(_pathSkillAM));
            _skillData.Add(HeroId.PhantomAssassin, new BaseSkillSet(_pathSkillPA));
            _skillData.Add(HeroId.Lina, new BaseSkillSet(_pathSkillLina));
            _skillData.Add(HeroId.Lycan, new BaseSkillSet(_pathSkillLycan));
            _skillData.Add(HeroId.Omni, new BaseSkillSet(_pathSkillOmini));

        }

        /// <summary>
        /// Rewrites the array in place. Example: Axe/Berserker becomes
        /// Data/SkillData/Axe/Berserker. A second call on the same array would prefix it again. The
        /// arrays are per instance, so each new database starts from the short paths.
        /// </summary>
        private void AddPathPrefix(string[] pathList)
        {
            for (int i = 0; i < pathList.Length; i++)
            {
                pathList[i] = PrefixDataPath + pathList[i];
            }
        }

        /// <summary>
        /// Filled only in the constructor; keys are HeroId and values are the skill sets built from
        /// each hero's paths.
        /// </summary>
        private Dictionary<HeroId, BaseSkillSet> _skillData = new Dictionary<HeroId, BaseSkillSet>();


        /// <summary>
        /// The indexer throws KeyNotFoundException for a hero id not registered in the constructor;
        /// the skill id and level are passed through unchanged.
        /// </summary>
        public BaseHeroSkill GetSkillData(HeroId id, int skillId, int skillLevel)
        {
            var skillSet = _skillData[id];
            var skillData = skillSet.GetSkillData(skillId, skillLevel);
            return skillData;
        }

        /// <summary>
        /// Uses the same lookup as GetSkillData, so it also throws for an unregistered hero id,
        /// then returns the set's text for the skill.
        /// </summary>
        public SkillTextDataStruct GetSkillTextData(HeroId heroId, int skillId)
        {
            return _skillData[heroId].GetTextData(skillId);
        }


    }
}
