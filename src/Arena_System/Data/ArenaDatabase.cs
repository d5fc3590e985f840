using System;
using System.Collections.Generic;
using Inventory.Datafile;
using UnityEngine;

namespace Arena_System.Data
{
    [CreateAssetMenu]
    public class ArenaDatabase : ScriptableObject
    {
        [SerializeField] public List<ArenaRankReward> RankRewards;


        [Space(10)]
        [SerializeField]
        public List<TierVisual> TierVisuals;

        [Space(10)] 
        [SerializeField] 
        public List<ArenaRuleData> ArenaRuleDatas;
        
        [Space(10)]
        [SerializeField]
        public Sprite[] rankIcons;
        
        [Space(10)]
        [SerializeField]  
        public List<ArenaPaticipationReward> paticipationPlayCountReward;
        
        [Space(10)]
        [SerializeField]  
        public List<ArenaPaticipationReward> paticipationWinStreakReward;

        public void InitRewardData()
        {
            RankRewards = new List<ArenaRankReward>();

            ArenaRankReward _NewRewardRank = new ArenaRankReward();
            _NewRewardRank.RankId = "bronze";
            _NewRewardRank.ListReward = new List<RewardByRankData>();

            _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 1,
                EndPosition = 1,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 40,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 40000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 16,
                        }
                    }
            });

 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 2,
                EndPosition = 2,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 35,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 35000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 14,
                        }
                    }
            });
 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 3,
                EndPosition = 3,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 30,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 30000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 12,
                        }
                    }
            });
 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 4,
                EndPosition = 10,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 25,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 25000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 10,
                        }
                    }
            });

 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 11,
                EndPosition = 15,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 20,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 20000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 8,
                        }
                    }
            });

 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 16,
                EndPosition = 20,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 15,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 15000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 6,
                        }
                    }
            });
 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 21,
                EndPosition = 25,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 10,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 10000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 4,
                        }
                    }
            });
 _NewRewardRank.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 26,
                EndPosition = 30,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 5,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 5000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 2,
                        }
                    }
            });
            
            ArenaRankReward _NewRewardRank_1 = new ArenaRankReward();
            _NewRewardRank_1.RankId = "silver";
            _NewRewardRank_1.ListReward = new List<RewardByRankData>();

            _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 1,
                EndPosition = 1,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 80,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 80000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 32,
                        }
                    }
            });

 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 2,
                EndPosition = 2,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 70,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 70000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 28,
                        }
                    }
            });
 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 3,
                EndPosition = 3,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 60,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 60000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 24,
                        }
                    }
            });
 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 4,
                EndPosition = 10,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 50,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 50000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 20,
                        }
                    }
            });

 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 11,
                EndPosition = 15,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 40,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 40000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 16,
                        }
                    }
            });

 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 16,
                EndPosition = 20,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 30,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 30000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 12,
                        }
                    }
            });
 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 21,
                EndPosition = 25,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 20,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 20000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 8,
                        }
                    }
            });
 _NewRewardRank_1.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 26,
                EndPosition = 30,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 10,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 10000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 4,
                        }
                    }
            });

            ArenaRankReward _NewRewardRank_2 = new ArenaRankReward();
            _NewRewardRank_2.RankId = "gold";
            _NewRewardRank_2.ListReward = new List<RewardByRankData>();

            _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 1,
                EndPosition = 1,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 120,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 120000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 48,
                        }
                    }
            });

    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 2,
                EndPosition = 2,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 105,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 105000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 42,
                        }
                    }
            });
    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 3,
                EndPosition = 3,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 90,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 90000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 36,
                        }
                    }
            });
    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 4,
                EndPosition = 10,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 75,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 75000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 30,
                        }
                    }
            });

    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 11,
                EndPosition = 15,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 60,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 60000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 24,
                        }
                    }
            });
    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 16,
                EndPosition = 20,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 45,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 45000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 18,
                        }
                    }
            });
    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 21,
                EndPosition = 25,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 30,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 30000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 12,
                        }
                    }
            });

    _NewRewardRank_2.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 26,
                EndPosition = 30,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 15,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 15000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 6,
                        }
                    }
            });

            ArenaRankReward _NewRewardRank_3 = new ArenaRankReward();
            _NewRewardRank_3.RankId = "platinum";
            _NewRewardRank_3.ListReward = new List<RewardByRankData>();

            _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 1,
                EndPosition = 1,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 160,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 180000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 64,
                        }
                    }
            });

    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 2,
                EndPosition = 2,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 140,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 140000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 56,
                        }
                    }
            });
    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 3,
                EndPosition = 3,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 120,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 120000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 48,
                        }
                    }
            });
    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 4,
                EndPosition = 10,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 100,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 100000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 40,
                        }
                    }
            });

    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 11,
                EndPosition = 15,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 80,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 80000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 32,
                        }
                    }
            });
    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 16,
                EndPosition = 20,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 60,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 60000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 24,
                        }
                    }
            });
    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 21,
                EndPosition = 25,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 40,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 40000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 16,
                        }
                    }
            });

    _NewRewardRank_3.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 26,
                EndPosition = 30,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 20,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 20000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 8,
                        }
                    }
            });
            ArenaRankReward _NewRewardRank_4 = new ArenaRankReward();
            _NewRewardRank_4.RankId = "diamond";
            _NewRewardRank_4.ListReward = new List<RewardByRankData>();

            _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 1,
                EndPosition = 1,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 200,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 200000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 80,
                        }
                    }
            });

    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 2,
                EndPosition = 2,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 175,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 175000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 70,
                        }
                    }
            });
    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 3,
                EndPosition = 3,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 150,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 150000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 60,
                        }
                    }
            });
    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 4,
                EndPosition = 10,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 125,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 125000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 50,
                        }
                    }
            });

    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 11,
                EndPosition = 15,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 100,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 100000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 40,
                        }
                    }
            });
    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 16,
                EndPosition = 20,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 75,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 75000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 30,
                        }
                    }
            });
    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 21,
                EndPosition = 25,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 50,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 50000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 20,
                        }
                    }
            });

    _NewRewardRank_4.ListReward.Add(new RewardByRankData()
            {
                StartPosition = 26,
                EndPosition = 30,
                ListReward =  new List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                          
                            ItemId = 196,
                            ItemValue = 25,
                        },

                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                           
                            ItemId = 195,
                            ItemValue = 25000,
                        },
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                       
                            ItemId = 191,
                            ItemValue = 10,
                        }
                    }
            });
            
            ArenaRankReward _NewRewardRank_5 = new ArenaRankReward();
            _NewRewardRank_5.RankId = "chanllenger";
            _NewRewardRank_5.ListReward = new List<RewardByRankData>();

            RankRewards.Add(_NewRewardRank);
            RankRewards.Add(_NewRewardRank_1);
            RankRewards.Add(_NewRewardRank_2);
            RankRewards.Add(_NewRewardRank_3);
            RankRewards.Add(_NewRewardRank_4);


            paticipationPlayCountReward = new List<ArenaPaticipationReward>();
            paticipationPlayCountReward.Add(new ArenaPaticipationReward()
            {
                Range = new IntRange(){ Start = 1, End = 10}, GoldValue = 10000
            } );  
            paticipationPlayCountReward.Add(new ArenaPaticipationReward()
            {
                Range = new IntRange(){ Start = 11, End = 30}, GoldValue = 20000
            } );
            paticipationPlayCountReward.Add(new ArenaPaticipationReward()
            {
                Range = new IntRange(){ Start = 31, End = 100000}, GoldValue = 30000
            } );

            paticipationWinStreakReward = new List<ArenaPaticipationReward>();
            paticipationWinStreakReward.Add(new ArenaPaticipationReward()
            {
                Range = new IntRange(){ Start = 1, End = 10}, GoldValue = 10000
            } );  
            paticipationWinStreakReward.Add(new ArenaPaticipationReward()
            {
                Range = new IntRange(){ Start = 11, End = 30}, GoldValue = 20000
            } );
            paticipationWinStreakReward.Add(new ArenaPaticipationReward()
            {
                Range = new IntRange(){ Start = 31, End = 100000}, GoldValue = 30000
            } );
        }

    }
}
