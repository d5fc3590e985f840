using System;
using System.Collections.Generic;

namespace Tutorial
{
    // The saved tutorial state: finished tutorials, and those whose key steps are done.
    [Serializable]
    public class TutorialData
    {
        public List<TutorialType> CompletedTutorials = new List<TutorialType>();
        public List<TutorialType> ClearedTutorials = new List<TutorialType>();
    }
}
