/*
 * Empty serializable base shared by BaseCreepModel and CreepDataFile.
 */
namespace CreepSystem.Models
{
    [System.Serializable]
    public class SaveableClass
    {
        public SaveableClass()
        {
            
        }
    }					
}
