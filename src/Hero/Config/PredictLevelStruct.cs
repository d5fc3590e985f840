namespace Hero.Config
{
    public struct PredictLevelStruct
    {
        public int LevelPredict;
        public int ExpPredict;
    }
}
