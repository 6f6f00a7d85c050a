// Stand-in for Optimizely.SDK (not served by NuGet here): the members this app calls, written from
// its callers in Services/Optimizely. Decisions are computed from the datafile that the config
// manager reads (see HttpProjectConfigManager): the flag's rules, their audiences and traffic
// allocation, and the chosen variation's variables.
using Newtonsoft.Json.Linq;
using OptimizelySDK.Config;
using OptimizelySDK.Entity;
using OptimizelySDK.OptimizelyDecisions;

namespace OptimizelySDK
{
    public class Optimizely
    {
        readonly HttpProjectConfigManager _configManager;

        public Optimizely(HttpProjectConfigManager configManager)
        {
            _configManager = configManager;
        }

        public OptimizelyUserContext CreateUserContext(string userId, UserAttributes userAttributes = null) =>
            new OptimizelyUserContext(this, userId, userAttributes);

        internal OptimizelyDecision Decide(OptimizelyUserContext user, string key)
        {
            var config = _configManager.GetConfig();
            if (config == null)
                return new OptimizelyDecision(false, new JObject(), "Optimizely SDK not configured properly yet.");
            return config.Decide(key, user.GetUserId(), user.Attributes);
        }
    }

    public class OptimizelyUserContext
    {
        readonly Optimizely _optimizely;
        readonly string _userId;

        internal OptimizelyUserContext(Optimizely optimizely, string userId, UserAttributes attributes)
        {
            _optimizely = optimizely;
            _userId = userId;
            Attributes = new Dictionary<string, object>(attributes ?? new UserAttributes());
        }

        internal IReadOnlyDictionary<string, object> Attributes { get; }

        public string GetUserId() => _userId;

        public OptimizelyDecision Decide(string key) => _optimizely.Decide(this, key);
    }

    /// <summary>
    /// A decision's variables by key.
    /// </summary>
    public class OptimizelyJSON
    {
        readonly JObject _json;

        internal OptimizelyJSON(JObject json)
        {
            _json = json;
        }

        /// <summary>
        /// The variable at the path converted to T, or default when there is none.
        /// </summary>
        public T GetValue<T>(string jsonPath)
        {
            var token = _json.SelectToken(jsonPath);
            return token == null ? default : token.ToObject<T>();
        }
    }
}

namespace OptimizelySDK.OptimizelyDecisions
{
    public class OptimizelyDecision
    {
        internal OptimizelyDecision(bool enabled, JObject variables, params string[] reasons)
        {
            Enabled = enabled;
            Variables = new OptimizelyJSON(variables);
            Reasons = reasons;
        }

        public bool Enabled { get; }
        public OptimizelyJSON Variables { get; }

        /// <summary>
        /// Why the decision could not be made; empty when it was.
        /// </summary>
        public string[] Reasons { get; }
    }
}

namespace OptimizelySDK.Entity
{
    public class UserAttributes : Dictionary<string, object> { }
}

namespace OptimizelySDK.ErrorHandler
{
    public interface IErrorHandler
    {
        void HandleError(Exception exception);
    }
}

// The app names these namespaces with `using` but takes no type from them.
namespace OptimizelySDK.Event { static class Marker { } }
namespace OptimizelySDK.Event.Builder { static class Marker { } }
namespace OptimizelySDK.EventDispatch { static class Marker { } }
namespace OptimizelySDK.Exceptions { static class Marker { } }
namespace OptimizelySDK.Logger { static class Marker { } }
namespace OptimizelySDK.Notifications { static class Marker { } }
