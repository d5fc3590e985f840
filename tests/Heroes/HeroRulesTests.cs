using Common.Utilities;
using Database;
using Xunit;

namespace Tests.Heroes
{
    public class HeroRulesTests : GameTest
    {
        [Fact]
        public void ExpStopsAtTheLevelCapAndTheRestIsDropped()
        {
            var formula = Singleton<DatabaseManager>.Instance.HeroDatabaseManager.LevelFormula;
            var toCap = formula.GetTotalExp(1, 1, 30);
            var capped = formula.LevelPredict(1, 1, 0, toCap + 500);
            Assert.Equal(30, capped.LevelPredict);
            Assert.Equal(0, capped.ExpPredict);
            var short1 = formula.LevelPredict(1, 1, 0, toCap - 1);
            Assert.Equal(29, short1.LevelPredict);
            Assert.Equal(formula.GetExpForLevel(1, 30) - 1, short1.ExpPredict);
        }
    }
}
