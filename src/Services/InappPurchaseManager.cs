/*
 * Connects the game's shop code to Unity IAP. It maps in-game pack keys (plain strings, hero ids,
 * combo ids, special packages, starter packs, subscription types and hero-shop packs) to store
 * product ids, registers those ids with Unity Purchasing, and starts purchases. Awake builds the
 * key maps, and InitUnityIAP must run before buying, because BuyProductID only starts a purchase
 * after OnInitialized has stored the static controller and extension provider. A Buy call
 * remembers the caller's order, shop item and pack key in fields. ProcessPurchase or
 * OnPurchaseFailed later reports the outcome to them, clears them, and hides the process cover
 * that BuyProductID showed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using GameEvent;
using Hero.Data;
using Home;
using StarterPackSystem;
using Scene_Main_Menu.Special_Shop;
using Scene_Main_Menu.Special_Shop.Data;
using ShopHero2.Data;
using Subscription.Logic;

namespace Services
{
    /// <summary>
    /// Acts as the IStoreListener passed to UnityPurchasing.Initialize, so the purchasing system
    /// calls OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on this
    /// component.
    /// </summary>
    public class InappPurchaseManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Order waiting for a purchase outcome. ProcessPurchase passes 0 to ReceiveResult on
        /// success and 1 on an invalid receipt, and OnPurchaseFailed also passes 1. It is nulled
        /// once reported. Only one pending purchase is tracked, so a second Buy call replaces the
        /// first order.
        /// </summary>
        IAPOrder lastOrder;
        /// <summary>
        /// Shop item that gets OnPurchaseCompleted after a valid purchase. On an invalid receipt it
        /// is dropped without a callback. OnPurchaseFailed leaves it set until the next Buy call
        /// overwrites it.
        /// </summary>
        IShopItem currentItem;

        /// <summary>
        /// Static, so every instance shares one controller. Once any instance has initialized,
        /// InitUnityIAP and InitializePurchasing on other instances skip initialization.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        /// <summary>
        /// Store product ids. Each id is mapped to a pack key in InitIAPPackKey and registered in
        /// InitializePurchasing, so a new product needs an entry in both places.
        /// </summary>
        private const string kProductIDGem1 = "com.pelvetro.godofera.gem1";
        private const string kProductIDGem2 = "com.pelvetro.godofera.gem2";
        private const string kProductIDGem3 = "com.pelvetro.godofera.gem3";
        private const string kProductIDGem4 = "com.pelvetro.godofera.gem4";
        private const string kProductIDGem5 = "com.pelvetro.godofera.gem5";
        private const string kProductIDGem6 = "com.pelvetro.godofera.gem6";
        private const string kProductIDGem7 = "com.pelvetro.godofera.gem7";
        private const string kProductIDGem8 = "com.pelvetro.godofera.gem8";
        private const string kProductIDGold2 = "com.pelvetro.godofera.gold2";
        private const string kProductIDGold3 = "com.pelvetro.godofera.gold3";
        private const string kProductIDGold4 = "com.pelvetro.godofera.gold4";
        private const string kProductIDGold5 = "com.pelvetro.godofera.gold5";
        private const string kProductIDGold6 = "com.pelvetro.godofera.gold6";
        private const string kProductIDGold7 = "com.pelvetro.godofera.gold7";
        private const string kProductIDGold8 = "com.pelvetro.godofera.gold8";
        private const string kProductIDSaleGold1 = "com.pelvetro.godofera.salegold1";
        private const string kProductIDSaleGold2 = "com.pelvetro.godofera.salegold2";
        private const string kProductIDSaleGold3 = "com.pelvetro.godofera.salegold3";
        private const string kProductIDSaleGem1 = "com.pelvetro.godofera.salegem1";
        private const string kProductIDSaleGem2 = "com.pelvetro.godofera.salegem2";
        private const string kProductIDSaleGem3 = "com.pelvetro.godofera.salegem3";
        private const string kProductIDHeroSkeleton = "com.pelvetro.godofera.hero_skeletonking";
        private const string kProductIDHeroDK = "com.pelvetro.godofera.hero_dragonknight";
        private const string kProductIDHeroPA = "com.pelvetro.godofera.hero_phantom";
        private const string kProductIDHeroLycan = "com.pelvetro.godofera.hero_lycan";
        private const string kProductIDHeroAntiMage = "com.pelvetro.godofera.hero_antimage";
        private const string kProductIDHeroOmni = "com.pelvetro.godofera.hero_omni";
        private const string kProductIDHeroWind = "com.pelvetro.godofera.hero_wind";
        private const string kProductIDHeroDrow = "com.pelvetro.godofera.hero_drow";
        private const string kProductIDHeroGyro = "com.pelvetro.godofera.hero_gyro";
        private const string kProductIDHeroButcher = "com.pelvetro.godofera.hero_butcher";
        private const string kProductIDHeroAxe = "com.pelvetro.godofera.hero_axe";
        private const string kProductIDHeroChaos = "com.pelvetro.godofera.hero_chaos";
        private const string kProductIDHeroZeus = "com.pelvetro.godofera.hero_zeus";
        private const string kProductIDHeroSeven = "com.pelvetro.godofera.hero_seven";
        private const string kProductIDHeroJugger = "com.pelvetro.godofera.hero_jug";
        private const string kProductIDHeroSniper = "com.pelvetro.godofera.hero_sniper";
        private const string kProductIDHeroLuna = "com.pelvetro.godofera.hero_luna";
        private const string kProductIDHeroEmber = "com.pelvetro.godofera.hero_ember";
        private const string kProductIDHeroCrystal = "com.pelvetro.godofera.hero_crystal";
        private const string kProductIDHeroLina = "com.pelvetro.godofera.hero_lina";
        private const string kProductIDHeroDoom = "com.pelvetro.godofera.hero_hellboy";
        private const string kProductIDHeroVi = "com.pelvetro.godofera.hero_vi";
        private const string kProductIDHeroQueen = "com.pelvetro.godofera.hero_queen";
        private const string kProductIDHeroWukong = "com.pelvetro.godofera.hero_wukong";
        private const string kProductIDHeroNatureProphet = "com.pelvetro.godofera.hero_natureprotect";
        private const string kProductIDHeroSpace = "com.pelvetro.godofera.hero_space";
        private const string kProductIDHeroNecro = "com.pelvetro.godofera.hero_necro";
        private const string kProductIDHeroTimber = "com.pelvetro.godofera.hero_timber";
        private const string kProductIDCombo1 = "com.pelvetro.godofera.combo1";
        private const string kProductIDCombo2 = "com.pelvetro.godofera.combo2";
        private const string kProductIDCombo3 = "com.pelvetro.godofera.combo3";
        private const string kProductIDCombo4 = "com.pelvetro.godofera.combo4";
        private const string kProductIDCombo5 = "com.pelvetro.godofera.combo5";
        private const string kProductIDCombo6 = "com.pelvetro.godofera.combo6";
        private const string kProductIDCombo7 = "com.pelvetro.godofera.combo7";
        private const string kProductIDCombo8 = "com.pelvetro.godofera.combo8";
        private const string kProductIDCombo9 = "com.pelvetro.godofera.combo9";
        private const string kProductIDCombo10 = "com.pelvetro.godofera.combo10";
        private const string kProductIDCombo11 = "com.pelvetro.godofera.combo11";
        private const string kProductIDCombo12 = "com.pelvetro.godofera.combo12";
        private const string kProductIDSpecial1 = "com.pelvetro.godofera.special1";
        private const string kProductIDSpecial2 = "com.pelvetro.godofera.special2";
        private const string kProductIDSpecial3 = "com.pelvetro.godofera.special3";
        private const string kProductIDSpecial4 = "com.pelvetro.godofera.special4";
        private const string kProductIDSubscription7 = "com.pelvetro.godofera.sub1";
        private const string kProductIDSubscriptionGold7 = "com.pelvetro.godofera.sub2";
        private const string kProductIDSubscription30 = "com.pelvetro.godofera.sub3";
        private const string kProductIDSubscriptionGold30 = "com.pelvetro.godofera.sub4";
        /// <summary>
        /// The two hero-pack product ids differ only by the trailing digit. They map to
        /// ComboHeroNoel and ComboHeroValentine respectively.
        /// </summary>
        private const string kProductIDHeroPackLimitTime = "com.pelvetro.godofera.eventpackage";
        private const string kProductIDEventPackage = "com.pelvetro.godofera.eventpackage1";
        private const string kProductIDStarterPack1 = "com.pelvetro.godofera.starterpack1";
        private const string kProductIDStarterPack2 = "com.pelvetro.godofera.starterpack2";
        private const string kProductIDStarterPack3 = "com.pelvetro.godofera.starterpack3";

        /// <summary>
        /// Products sold through the hero shop packs (random pack and three tiers) under
        /// HeroShop2PackId keys.
        /// </summary>
        private const string kProductIDRandomPack = "com.pelvetro.godofera.random_hero";
        private const string kProductIDTier1Pack = "com.pelvetro.godofera.special_package_hero1";
        private const string kProductIDTier2Pack = "com.pelvetro.godofera.special_package_hero2";
        private const string kProductIDTier3Pack = "com.pelvetro.godofera.special_package_hero3";

        /// <summary>
        /// Key passed to the most recent Buy call. ProcessPurchase sends its ToString to analytics.
        /// It is not reset afterwards, so it keeps pointing at the last requested pack.
        /// </summary>
        private object processingPackKey;

        /// <summary>
        /// Public string pack keys that callers pass to the Buy methods and price lookups. For
        /// example, packGem1 is looked up in iapPackKey and resolves to kProductIDGem1.
        /// </summary>
        public const string packGem1 = "Gem1";
        public const string packGem2 = "Gem2";
        public const string packGem3 = "Gem3";
        public const string packGem4 = "Gem4";
        public const string packGem5 = "Gem5";
        public const string packGem6 = "Gem6";
        public const string packGem7 = "Gem7";
        public const string packGem8 = "Gem8";
        public const string packGold2 = "Gold2";
        public const string packGold3 = "Gold3";
        public const string packGold4 = "Gold4";
        public const string packGold5 = "Gold5";
        public const string packGold6 = "Gold6";
        public const string packGold7 = "Gold7";
        public const string packGold8 = "Gold8";
        public const string combo1 = "Combo1";
        public const string combo2 = "Combo2";
        public const string combo3 = "Combo3";
        public const string combo4 = "Combo4";
        public const string combo5 = "Combo5";
        public const string saleGem1 = "salegem1";
        public const string saleGem2 = "salegem2";
        public const string saleGem3 = "salegem3";
        public const string saleGold1 = "salegold1";
        public const string saleGold2 = "salegold2";
        public const string saleGold3 = "salegold3";
        /// <summary>
        /// Forward map from pack key to product id. Keys are typed object, so lookups rely on the
        /// key's own Equals: a string key and a value of another type never match, even if they
        /// print the same.
        /// </summary>
        private Dictionary<object, string> iapPackKey = new Dictionary<object, string>();
        /// <summary>
        /// Reverse map from product id to pack key, filled from iapPackKey at the end of
        /// InitIAPPackKey.
        /// </summary>
        private Dictionary<string, object> iapPackValue = new Dictionary<string, object>();
        private Dictionary<string, int> iapGemValue = new Dictionary<string, int>();
        private Dictionary<string, int> iapGoldValue = new Dictionary<string, int>();
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
        private static Action<bool> awp;

        /// <summary>
        /// Fills both maps, forward first and then the reverse copy. Dictionary.Add throws
        /// ArgumentException on a repeated key, so this may run only once per instance, and no pack
        /// key may appear twice.
        /// </summary>
        void InitIAPPackKey()
        {
            iapPackKey.Add(packGem1, kProductIDGem1);
            iapPackKey.Add(packGem2, kProductIDGem2);
            iapPackKey.Add(packGem3, kProductIDGem3);
            iapPackKey.Add(packGem4, kProductIDGem4);
            iapPackKey.Add(packGem5, kProductIDGem5);
            iapPackKey.Add(packGem6, kProductIDGem6);
            iapPackKey.Add(packGem7, kProductIDGem7);
            iapPackKey.Add(packGem8, kProductIDGem8);
            iapPackKey.Add(packGold2, kProductIDGold2);
            iapPackKey.Add(packGold3, kProductIDGold3);
            iapPackKey.Add(packGold4, kProductIDGold4);
            iapPackKey.Add(packGold5, kProductIDGold5);
            iapPackKey.Add(packGold6, kProductIDGold6);
            iapPackKey.Add(packGold7, kProductIDGold7);
            iapPackKey.Add(packGold8, kProductIDGold8);
            iapPackKey.Add(saleGold1, kProductIDSaleGold1);
            iapPackKey.Add(saleGold2, kProductIDSaleGold2);
            iapPackKey.Add(saleGold3, kProductIDSaleGold3);
            iapPackKey.Add(saleGem1, kProductIDSaleGem1);
            iapPackKey.Add(saleGem2, kProductIDSaleGem2);
            iapPackKey.Add(saleGem3, kProductIDSaleGem3);

            iapPackKey.Add(HeroId.Skeleton, kProductIDHeroSkeleton);
            iapPackKey.Add(HeroId.DragonKnight, kProductIDHeroDK);
            iapPackKey.Add(HeroId.PhantomAssassin, kProductIDHeroPA);
            iapPackKey.Add(HeroId.Lycan, kProductIDHeroLycan);
            iapPackKey.Add(HeroId.AntiMage, kProductIDHeroAntiMage);
            iapPackKey.Add(HeroId.Omni, kProductIDHeroOmni);
            iapPackKey.Add(HeroId.WindRunner, kProductIDHeroWind);
            iapPackKey.Add(HeroId.Drow, kProductIDHeroDrow);
            iapPackKey.Add(HeroId.Gyro, kProductIDHeroGyro);
            iapPackKey.Add(HeroId.Butcher, kProductIDHeroButcher);
            iapPackKey.Add(HeroId.Axe, kProductIDHeroAxe);
            iapPackKey.Add(HeroId.Chaos, kProductIDHeroChaos);
            iapPackKey.Add(HeroId.Zeus, kProductIDHeroZeus);
            iapPackKey.Add(HeroId.Seven, kProductIDHeroSeven);
            iapPackKey.Add(HeroId.Jug, kProductIDHeroJugger);
            iapPackKey.Add(HeroId.Sniper, kProductIDHeroSniper);
            iapPackKey.Add(HeroId.Luna, kProductIDHeroLuna);
            iapPackKey.Add(HeroId.EmberSpirit, kProductIDHeroEmber);
            iapPackKey.Add(HeroId.CrystalMaiden, kProductIDHeroCrystal);
            iapPackKey.Add(HeroId.Lina, kProductIDHeroLina);
            iapPackKey.Add(HeroId.Doom, kProductIDHeroDoom);
            iapPackKey.Add(HeroId.Vi, kProductIDHeroVi);
            iapPackKey.Add(HeroId.Queen, kProductIDHeroQueen);
            iapPackKey.Add(HeroId.MonkeyKing, kProductIDHeroWukong);
            iapPackKey.Add(HeroId.NatureProphet, kProductIDHeroNatureProphet);
            iapPackKey.Add(HeroId.Enigma, kProductIDHeroSpace);
            iapPackKey.Add(HeroId.Necro, kProductIDHeroNecro);
            iapPackKey.Add(HeroId.Timbersaw, kProductIDHeroTimber);

            iapPackKey.Add(SpecialPackage.PackExp, kProductIDSpecial1);
            iapPackKey.Add(SpecialPackage.PackStamina, kProductIDSpecial2);
            iapPackKey.Add(SpecialPackage.PackGold, kProductIDSpecial3);
            iapPackKey.Add(SpecialPackage.PackNewbie, kProductIDSpecial4);
            iapPackKey.Add(ComboId.Combo1, kProductIDCombo1);
            iapPackKey.Add(ComboId.Combo2, kProductIDCombo2);
            iapPackKey.Add(ComboId.Combo3, kProductIDCombo3);
            iapPackKey.Add(ComboId.Combo4, kProductIDCombo4);
            iapPackKey.Add(ComboId.Combo5, kProductIDCombo5);
            iapPackKey.Add(ComboId.Combo6, kProductIDCombo6);
            iapPackKey.Add(ComboId.Combo7, kProductIDCombo7);
            iapPackKey.Add(ComboId.Combo8, kProductIDCombo8);
            iapPackKey.Add(ComboId.Combo9, kProductIDCombo9);
            iapPackKey.Add(ComboId.Combo10, kProductIDCombo10);
            iapPackKey.Add(ComboId.Combo11, kProductIDCombo11);
            iapPackKey.Add(ComboId.Combo12, kProductIDCombo12);

            iapPackKey.Add(StarerPackPrice.StarterPack1, kProductIDStarterPack1);
            iapPackKey.Add(StarerPackPrice.StarterPack2, kProductIDStarterPack2);
            iapPackKey.Add(StarerPackPrice.StarterPack3, kProductIDStarterPack3);
            iapPackKey.Add(SubscriptionType.GemSubscription7, kProductIDSubscription7);
            iapPackKey.Add(SubscriptionType.GoldSubscription7, kProductIDSubscriptionGold7);
            iapPackKey.Add(SubscriptionType.GemSubscription30, kProductIDSubscription30);
            iapPackKey.Add(SubscriptionType.GoldSubscription30, kProductIDSubscriptionGold30);
            //Hero pack
            iapPackKey.Add(ComboId.ComboHeroNoel, kProductIDHeroPackLimitTime);
            iapPackKey.Add(ComboId.ComboHeroValentine, kProductIDEventPackage);
            
            iapPackKey.Add(HeroShop2PackId.RandomPack,kProductIDRandomPack);
            iapPackKey.Add(HeroShop2PackId.Tire1Pack,kProductIDTier1Pack);
            iapPackKey.Add(HeroShop2PackId.Tire2Pack,kProductIDTier2Pack);
            iapPackKey.Add(HeroShop2PackId.Tire3Pack,kProductIDTier3Pack);
            
            // Inverts every forward entry. If two pack keys ever shared one product id, this Add
            // would throw and leave the reverse map half built.
            foreach (var VARIABLE in iapPackKey)
            {
                iapPackValue.Add(VARIABLE.Value, VARIABLE.Key);
            }
        }

        /// <summary>
        /// Builds the maps in Awake so they exist before any Buy or price lookup, which can come
        /// from other components' Start or later.
        /// </summary>
        void Awake()
        {
            InitIAPPackKey();
        }

        /// <summary>
        /// Public entry point for starting the store. It checks only the controller, and
        /// InitializePurchasing then re-checks both static fields.
        /// </summary>
        public void InitUnityIAP()
        {
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Registers every product id with a ConfigurationBuilder and starts Unity Purchasing.
        /// Initialization finishes asynchronously through OnInitialized or OnInitializeFailed. The
        /// IsInitialized guard only sees a finished initialization, not one still in progress.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            // StandardPurchasingModule selects the store implementation for the running platform.
            var builder =
                ConfigurationBuilder.Instance(StandardPurchasingModule
                    .Instance());


            // Every product here is registered as Consumable. Their purchased definitions
            // therefore carry ProductType.Consumable, and ProcessPurchase takes its Consumable
            // case for them.
            builder.AddProduct(kProductIDGem1, ProductType.Consumable);
            builder.AddProduct(kProductIDGem2, ProductType.Consumable);
            builder.AddProduct(kProductIDGem3, ProductType.Consumable);
            builder.AddProduct(kProductIDGem4, ProductType.Consumable);
            builder.AddProduct(kProductIDGem5, ProductType.Consumable);
            builder.AddProduct(kProductIDGem6, ProductType.Consumable);
            builder.AddProduct(kProductIDGem7, ProductType.Consumable);
            builder.AddProduct(kProductIDGem8, ProductType.Consumable);
            builder.AddProduct(kProductIDGold2, ProductType.Consumable);
            builder.AddProduct(kProductIDGold3, ProductType.Consumable);
            builder.AddProduct(kProductIDGold4, ProductType.Consumable);
            builder.AddProduct(kProductIDGold5, ProductType.Consumable);
            builder.AddProduct(kProductIDGold6, ProductType.Consumable);
            builder.AddProduct(kProductIDGold7, ProductType.Consumable);
            builder.AddProduct(kProductIDGold8, ProductType.Consumable);

            builder.AddProduct(kProductIDSaleGem1, ProductType.Consumable);
            builder.AddProduct(kProductIDSaleGem2, ProductType.Consumable);
            builder.AddProduct(kProductIDSaleGem3, ProductType.Consumable);
            builder.AddProduct(kProductIDSaleGold1, ProductType.Consumable);
            builder.AddProduct(kProductIDSaleGold2, ProductType.Consumable);
            builder.AddProduct(kProductIDSaleGold3, ProductType.Consumable);


            builder.AddProduct(kProductIDHeroSkeleton, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroDK, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroPA, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroLycan, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroAntiMage, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroOmni, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroWind, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroDrow, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroGyro, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroButcher, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroAxe, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroChaos, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroZeus, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroSeven, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroJugger, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroSniper, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroLuna, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroEmber, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroCrystal, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroLina, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroDoom, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroVi, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroQueen, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroNecro, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroWukong, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroNatureProphet, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroSpace, ProductType.Consumable);
            builder.AddProduct(kProductIDHeroTimber, ProductType.Consumable);
            builder.AddProduct(kProductIDSpecial1, ProductType.Consumable);
            builder.AddProduct(kProductIDSpecial2, ProductType.Consumable);
            builder.AddProduct(kProductIDSpecial3, ProductType.Consumable);
            builder.AddProduct(kProductIDSpecial4, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo1, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo2, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo3, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo4, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo5, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo6, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo7, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo8, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo9, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo10, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo11, ProductType.Consumable);
            builder.AddProduct(kProductIDCombo12, ProductType.Consumable);
            
            builder.AddProduct(kProductIDHeroPackLimitTime, ProductType.Consumable);
            builder.AddProduct(kProductIDEventPackage, ProductType.Consumable);

            builder.AddProduct(kProductIDSubscription7, ProductType.Consumable);
            builder.AddProduct(kProductIDSubscriptionGold7, ProductType.Consumable);
            builder.AddProduct(kProductIDSubscription30, ProductType.Consumable);
            builder.AddProduct(kProductIDSubscriptionGold30, ProductType.Consumable);

            builder.AddProduct(kProductIDStarterPack1, ProductType.Consumable);
            builder.AddProduct(kProductIDStarterPack2, ProductType.Consumable);
            builder.AddProduct(kProductIDStarterPack3, ProductType.Consumable);
            
            builder.AddProduct(kProductIDRandomPack, ProductType.Consumable);
            builder.AddProduct(kProductIDTier1Pack, ProductType.Consumable);
            builder.AddProduct(kProductIDTier2Pack, ProductType.Consumable);
            builder.AddProduct(kProductIDTier3Pack, ProductType.Consumable);

            // Passes this component as the listener; the store calls back into the methods below.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// True only after OnInitialized has set both static fields, which it does together.
        /// </summary>
        bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Records the order, item and pack key before the lookup, so even an unknown key replaces
        /// any pending order. For an unknown key it only logs an error: no purchase starts, no
        /// cover is shown, and the recorded order gets no result from this call. Example:
        /// BuyConsumable(packGem1, order) resolves to kProductIDGem1 and calls BuyProductID with
        /// it.
        /// </summary>
        public void BuyConsumable(object packKey, IAPOrder order = null, IShopItem item = null)
        {
            lastOrder = order;
            currentItem = item;
            string packId = string.Empty;
            processingPackKey = packKey;

            if (iapPackKey.TryGetValue(packKey, out packId))
            {
                BuyProductID(packId);
            }
            else
            {
                Debug.LogError("Packey doesn't exits: " + packKey);
            }
        }

        /// <summary>
        /// Same flow as BuyConsumable. The product type that ProcessPurchase later sees comes from
        /// the registration in InitializePurchasing, not from which Buy method was called.
        /// </summary>
        public void BuyNonConsumable(object packKey, IAPOrder order = null, IShopItem item = null)
        {
            lastOrder = order;
            currentItem = item;
            string packId = string.Empty;
            processingPackKey = packKey;

            if (iapPackKey.TryGetValue(packKey, out packId))
            {
                BuyProductID(packId);
            }
            else
            {
                Debug.LogError("Packey doesn't exits: " + packKey);
            }
        }

        public void BuySubscription()
        {
        }

        /// <summary>
        /// Shows the process cover, then starts the purchase if the store is ready. The outcome
        /// arrives later through ProcessPurchase or OnPurchaseFailed, which hide the cover. When
        /// the store is not initialized, the cover is hidden again at once.
        /// </summary>
        void BuyProductID(string productId)
        {
            EventDispatcherPortal.Dispatch(new ShowProcessCoverEvent(true));
            if (IsInitialized())
            {
                // WithID returns the product registered under this id, or null if the store has
                // none.
                Product product = m_StoreController.products.WithID(productId);
                // availableToPurchase is false when the store did not return the product during
                // initialization.
                if (product != null && product.availableToPurchase)
                {
                    m_StoreController.InitiatePurchase(product);
                    // Logs the checkout as soon as the purchase is initiated, before its outcome
                    // is known, using the store-specific id, currency code and localized price.
                    AnalyticsManager.LogBeginCheckOutIAPEvent(product.definition.storeSpecificId,
                        product.metadata.isoCurrencyCode,
                        product.metadata.localizedPrice);
                }
                else
                {
                }
            }
            else
            {
                EventDispatcherPortal.Dispatch(new ShowProcessCoverEvent(false));
            }
        }

        /// <summary>
        /// Restores transactions only on Apple platforms, through IAppleExtensions. Restored
        /// purchases reach the app through ProcessPurchase, like new ones. It does nothing before
        /// initialization.
        /// </summary>
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                return;
            }


            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                apple.RestoreTransactions((result) =>
                {
                });
            }
            else
            {
            }
        }


        /// <summary>
        /// Called by Unity Purchasing on success. Storing both into static fields makes
        /// IsInitialized true for every instance.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Leaves both fields null, so IsInitialized stays false. BuyProductID then hides the cover
        /// without starting a purchase, and price lookups fall back to empty or null.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        /// <summary>
        /// Hides the cover, validates the receipt, logs analytics, and notifies the pending item
        /// and order. Every path returns Complete, which tells Unity IAP the purchase is fully
        /// handled so it is not delivered again.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            EventDispatcherPortal.Dispatch(new ShowProcessCoverEvent(false));
            bool validPurchase = true; // Presume valid for platforms with no R.V.

            // The validator is built from the Google Play and Apple tangle data plus the app's
            // bundle identifier. Validate throws IAPSecurityException when the receipt does not
            // check out.
            var validator =
                new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            try
            {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
            }
            catch (IAPSecurityException)
            {
                Debug.Log("Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            // An invalid receipt drops the item without calling it, reports 1 to the order (the
            // same code OnPurchaseFailed uses), and still completes the transaction.
            if (!validPurchase)
            {
				if (currentItem != null) {
					currentItem = null;
				}

				if (lastOrder != null) {	
					lastOrder.ReceiveResult (1);
					lastOrder = null;
				}


				return PurchaseProcessingResult.Complete;
            }

            // Branches on the type registered for the product. Only the NonConsumable case does
            // anything: it checks that the product id is in the reverse map and logs an error
            // otherwise.
            switch (args.purchasedProduct.definition.type)
            {
                case ProductType.Consumable:
                    break;

                case ProductType.NonConsumable:
                    if (iapPackValue.ContainsKey(args.purchasedProduct.definition.id))
                    {
                    }
                    else
                    {
                        Debug.LogError("Khong co key " + args.purchasedProduct.definition.id);
                    }

                    break;

                case ProductType.Subscription:
                    break;
                default:
                    break;
            }

            // Analytics receives the pack key's ToString. For example, a purchase started with
            // packGem1 logs "Gem1".
            if(processingPackKey != null)
            {
                AnalyticsManager.LogIAPEvent(processingPackKey.ToString());
            }
            else
            {
                Debug.Log("processingPackKey null");
            }

			// The item is notified before the order. If a caller passed both,
			// OnPurchaseSuccessEvent is dispatched twice, once per block.
			if (currentItem != null) {
				currentItem.OnPurchaseCompleted ();
                EventDispatcherPortal.Dispatch(new OnPurchaseSuccessEvent());
				currentItem = null;
			}

			// Result 0 tells the order the purchase succeeded; the field is then cleared so a
			// later callback cannot report twice.
			if (lastOrder != null) {	
				lastOrder.ReceiveResult (0);
                EventDispatcherPortal.Dispatch(new OnPurchaseSuccessEvent());
				lastOrder = null;
			}

            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// Reports 1 to the pending order and hides the cover. The failure reason is not passed on,
        /// and currentItem stays set until the next Buy call replaces it.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            if (lastOrder != null)
            {
                lastOrder.ReceiveResult(1);
                lastOrder = null;
            }

            EventDispatcherPortal.Dispatch(new ShowProcessCoverEvent(false));
        }

        /// <summary>
        /// Returns the store's localized price for a pack key, such as the price string of
        /// kProductIDGem1 for packGem1. Unknown keys give an empty string. The catch also turns a
        /// null controller (before initialization) or a null product from WithID into an empty
        /// string.
        /// </summary>
        public string GetLocalizePriceString(object packName)
        {
            if (iapPackKey.ContainsKey(packName))
            {
                try
                {
                    return m_StoreController.products.WithID(iapPackKey[packName]).metadata.localizedPriceString;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the price string, currency code, description, numeric price and title of a pack's
        /// product to the log. Unknown keys and lookup exceptions produce no output.
        /// </summary>
        public void ShowMetaData(object packName)
        {
            if (iapPackKey.ContainsKey(packName))
            {
                try
                {
                    Debug.Log(m_StoreController.products.WithID(iapPackKey[packName]).metadata.localizedPriceString);
                    Debug.Log(m_StoreController.products.WithID(iapPackKey[packName]).metadata.isoCurrencyCode);
                    Debug.Log(m_StoreController.products.WithID(iapPackKey[packName]).metadata.localizedDescription);
                    Debug.Log(m_StoreController.products.WithID(iapPackKey[packName]).metadata.localizedPrice);
                    Debug.Log(m_StoreController.products.WithID(iapPackKey[packName]).metadata.localizedTitle);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the product's store metadata, or null for an unknown key or when the lookup
        /// throws (for example before initialization), so callers must check for null.
        /// </summary>
        public ProductMetadata GetProductMetadata(object packName)
        {
            if (iapPackKey.ContainsKey(packName))
            {
                try
                {
                    return m_StoreController.products.WithID(iapPackKey[packName]).metadata;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return null;
        }
    }
}
