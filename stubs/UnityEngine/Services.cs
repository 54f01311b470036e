// Stand-ins for the services a phone gives the game: Unity's Social API (its platform is set by
// PlayGamesPlatform.Activate), Unity Ads (no ad network: Show prints that an ad was shown and
// counts it) and the Android Java bridge (no Java here: calls are recorded, and startActivity
// prints the intent it was given).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        ILeaderboard CreateLeaderboard();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active?.localUser; }
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Active.LoadUsers(userIDs, callback);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length > 0)
            {
                calls.Add("(" + string.Join(", ", args) + ")");
            }
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "startActivity")
            {
                Host.Print("Activity started: " + string.Join(", ", args));
            }
        }

        /// <summary>An object answer is this object, as a Java builder's setter answers.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return this is T self ? self : default(T);
        }

        /// <summary>A string field answers its own name; an object field a new object of that name.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(className + "." + methodName, args);
        }

        static T Answer<T>(string name, params object[] args)
        {
            object answer = typeof(T) == typeof(string) ? name : new AndroidJavaObject(name, args);
            return (T)answer;
        }

        public override string ToString()
        {
            return className + (calls.Count > 0 ? " [" + string.Join(", ", calls) + "]" : string.Empty);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool isInitialized;

        public static int shownCount { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Host.Print("Ads initialized: " + gameId + (testMode ? " (test mode)" : string.Empty));
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show()
        {
            shownCount++;
            Host.Print("Ad shown (" + shownCount + ")");
        }

        internal static void Reset()
        {
            isInitialized = false;
            shownCount = 0;
        }
    }
}

namespace UnityEngine.Networking
{
    // Nothing here is called; the type makes the namespace exist for the scripts' using.
    internal static class NetworkingNamespace
    {
    }
}
