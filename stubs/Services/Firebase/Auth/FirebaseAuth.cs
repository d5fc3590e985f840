// Stand-in for Firebase.Auth.FirebaseAuth (Firebase SDK): a sign-in stand-in with local users (anonymous, Google, Facebook) kept in <persistentDataPath>/firebase_auth.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ServiceStandIns;

namespace Firebase.Auth
{
    public sealed class FirebaseAuth
    {
        static readonly PerDevice<FirebaseAuth> device = new PerDevice<FirebaseAuth>(folder => new FirebaseAuth(folder));
        public static FirebaseAuth DefaultInstance => device.Get();

        sealed class Store
        {
            public string Current;
            public Dictionary<string, FirebaseUser> Users = new Dictionary<string, FirebaseUser>();
        }

        readonly string file;
        readonly Store store;

        FirebaseAuth(string folder)
        {
            file = Path.Combine(folder, "firebase_auth.json");
            store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) : new Store();
            foreach (var user in store.Users.Values) user.Auth = this;
        }

        public event EventHandler StateChanged;
        public event EventHandler IdTokenChanged;

        public FirebaseUser CurrentUser => store.Current != null && store.Users.TryGetValue(store.Current, out var user) ? user : null;

        public FirebaseTask<FirebaseUser> SignInAnonymouslyAsync() => SignIn(NewUser());

        public FirebaseTask<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (!credential.IsValid) return FirebaseTask.Fail<FirebaseUser>("The supplied auth credential is malformed or has expired.");
            var user = Find(credential);
            if (user == null)
            {
                user = NewUser();
                user.AddProvider(credential);
            }
            return SignIn(user);
        }

        public void SignOut()
        {
            if (store.Current == null) return;
            store.Current = null;
            Changed(true);
        }

        internal FirebaseTask<FirebaseUser> Link(FirebaseUser user, Credential credential)
        {
            if (!credential.IsValid) return FirebaseTask.Fail<FirebaseUser>("The supplied auth credential is malformed or has expired.");
            var owner = Find(credential);
            if (owner != null && owner != user) return FirebaseTask.Fail<FirebaseUser>("This credential is already associated with a different user account.");
            user.AddProvider(credential);
            Changed(false);
            return FirebaseTask.FromResult(user);
        }

        FirebaseUser Find(Credential credential)
        {
            foreach (var user in store.Users.Values)
                if (user.Has(credential)) return user;
            return null;
        }

        FirebaseUser NewUser()
        {
            var user = new FirebaseUser { UserId = Device.NewId(), Auth = this };
            store.Users[user.UserId] = user;
            return user;
        }

        FirebaseTask<FirebaseUser> SignIn(FirebaseUser user)
        {
            var changed = store.Current != user.UserId;
            store.Current = user.UserId;
            Changed(changed);
            return FirebaseTask.FromResult(user);
        }

        void Changed(bool stateChanged)
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(store, Formatting.Indented));
            NextFrame.Post(() =>
            {
                if (stateChanged) StateChanged?.Invoke(this, EventArgs.Empty);
                IdTokenChanged?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
