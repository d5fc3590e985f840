using Common.Utilities;

namespace Database
{
    // Holds the per-area databases; each is built on first use, WarmUp builds them all in order.
    public class DatabaseManager : Singleton<DatabaseManager>
    {
        private global::PlayerData.PlayerDatabaseManager _playerDatabaseManager;
        private global::Inventory.LogicManger.ItemDatabaseManager _itemDatabaseManager;
        private global::Hero.Manager.HeroDatabaseManager _heroDatabaseManager;
        private global::CreepSystem.Manager.CreepDatabaseManager _creepDatabaseManager;
        private global::MapSystem.LogicManager.MapDatabaseManager _mapDatabaseManager;
        private global::BossSystem.Data.BossDatabaseManager _bossDatabaseManager;

        public global::PlayerData.PlayerDatabaseManager PlayerDatabaseManager =>
            _playerDatabaseManager ?? (_playerDatabaseManager = new global::PlayerData.PlayerDatabaseManager());

        public global::Inventory.LogicManger.ItemDatabaseManager ItemDatabaseManager =>
            _itemDatabaseManager ?? (_itemDatabaseManager = new global::Inventory.LogicManger.ItemDatabaseManager());

        public global::Hero.Manager.HeroDatabaseManager HeroDatabaseManager =>
            _heroDatabaseManager ?? (_heroDatabaseManager = new global::Hero.Manager.HeroDatabaseManager());

        public global::CreepSystem.Manager.CreepDatabaseManager CreepDatabaseManager =>
            _creepDatabaseManager ?? (_creepDatabaseManager = new global::CreepSystem.Manager.CreepDatabaseManager());

        public global::MapSystem.LogicManager.MapDatabaseManager MapDatabaseManager =>
            _mapDatabaseManager ?? (_mapDatabaseManager = new global::MapSystem.LogicManager.MapDatabaseManager());

        public global::BossSystem.Data.BossDatabaseManager BossDatabaseManager =>
            _bossDatabaseManager ?? (_bossDatabaseManager = new global::BossSystem.Data.BossDatabaseManager());

        public void WarmUp()
        {
            _ = PlayerDatabaseManager;
            _ = ItemDatabaseManager;
            _ = HeroDatabaseManager;
            _ = CreepDatabaseManager;
            _ = MapDatabaseManager;
            _ = BossDatabaseManager;
        }
    }
}
