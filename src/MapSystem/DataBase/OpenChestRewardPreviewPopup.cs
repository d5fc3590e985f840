namespace MapSystem.DataBase
{
    public class OpenChestRewardPreviewPopup
    {
        public ChestRewardDataModel chestData;

        public OpenChestRewardPreviewPopup(ChestRewardDataModel chestData)
        {
            this.chestData = chestData;
        }
    }
}
