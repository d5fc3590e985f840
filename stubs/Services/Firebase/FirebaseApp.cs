// Stand-in for Firebase.FirebaseApp (Firebase SDK): the dependencies are always there.
namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        internal string DatabaseUrl { get; set; }

        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static FirebaseTask<DependencyStatus> FixDependenciesAsync() => FirebaseTask.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => app.DatabaseUrl = url;
    }
}
