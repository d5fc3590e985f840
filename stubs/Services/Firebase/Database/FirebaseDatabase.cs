// Stand-in for Firebase.Database.FirebaseDatabase and ValueChangedEventArgs (Firebase SDK): references into the local tree.
using System;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference => new DatabaseReference("");
        public DatabaseReference GetReference(string path) => new DatabaseReference(path);
    }

    public sealed class DatabaseError
    {
        public string Message { get; internal set; }
    }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }
        public DataSnapshot Snapshot { get; }
        public DatabaseError DatabaseError { get; }
    }
}
