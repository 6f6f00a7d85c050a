// Part of the Optimizely.SDK stand-in (not served by NuGet here): reads a datafile as far as this
// app's decisions need it. A flag's rules are its running experiments, then its rollout's rules; the
// first rule whose audiences the user matches and whose traffic allocation takes the user decides.
// Audiences match custom attributes exactly or by their presence; other match types do not match.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using OptimizelySDK.OptimizelyDecisions;

namespace OptimizelySDK.Config
{
    class ProjectConfig
    {
        readonly Dictionary<string, JToken> _flags;
        readonly Dictionary<string, JToken> _experiments;
        readonly Dictionary<string, JToken> _rollouts;
        readonly Dictionary<string, JToken> _audiences = new();

        public ProjectConfig(string datafile)
        {
            var root = JObject.Parse(datafile);
            _flags = Index(root["featureFlags"], "key");
            _experiments = Index(root["experiments"], "id");
            _rollouts = Index(root["rollouts"], "id");

            // Typed audiences hold their conditions as JSON; plain ones as a string of JSON.
            foreach (var audience in Enumerable.Concat(Items(root["audiences"]), Items(root["typedAudiences"])))
            {
                var conditions = audience["conditions"];
                _audiences[(string)audience["id"]] = conditions?.Type == JTokenType.String ? JToken.Parse((string)conditions) : conditions;
            }
        }

        public OptimizelyDecision Decide(string key, string userId, IReadOnlyDictionary<string, object> attributes)
        {
            if (!_flags.TryGetValue(key, out var flag))
                return new OptimizelyDecision(false, new JObject(), $"No flag was found for key \"{key}\".");

            JToken variation = null;
            foreach (var rule in Rules(flag))
            {
                if (InAudience(rule, attributes) && (variation = Bucket(rule, userId)) != null)
                    break;
            }

            var enabled = (bool?)variation?["featureEnabled"] ?? false;
            var variables = new JObject();
            foreach (var variable in Items(flag["variables"]))
            {
                var value = (string)variable["defaultValue"];
                if (enabled)
                {
                    var own = Items(variation["variables"]).FirstOrDefault(v => (string)v["id"] == (string)variable["id"]);
                    value = (string)own?["value"] ?? value;
                }
                variables[(string)variable["key"]] = Typed(variable, value);
            }
            return new OptimizelyDecision(enabled, variables);
        }

        IEnumerable<JToken> Rules(JToken flag)
        {
            var experiments = Items(flag["experimentIds"]).Select(id => _experiments.GetValueOrDefault((string)id)).Where(e => e != null);
            var rollout = _rollouts.GetValueOrDefault((string)flag["rolloutId"] ?? "");
            return experiments.Concat(Items(rollout?["experiments"]))
                .Where(rule => (string)rule["status"] is null or "Running");
        }

        bool InAudience(JToken rule, IReadOnlyDictionary<string, object> attributes)
        {
            var conditions = rule["audienceConditions"] ?? rule["audienceIds"];
            return conditions == null || !conditions.HasValues || Matches(conditions, attributes);
        }

        /// <summary>
        /// Evaluates ["and"|"or"|"not", ...] lists (a list without an operator is "or") of audience
        /// ids or attribute conditions.
        /// </summary>
        bool Matches(JToken node, IReadOnlyDictionary<string, object> attributes)
        {
            switch (node.Type)
            {
                case JTokenType.Array:
                    var first = (node.FirstOrDefault() as JValue)?.Value as string;
                    var op = first is "and" or "or" or "not" ? first : "or";
                    var operands = node.Skip(op == first ? 1 : 0);
                    return op switch
                    {
                        "and" => operands.All(n => Matches(n, attributes)),
                        "not" => !operands.Take(1).All(n => Matches(n, attributes)),
                        _ => operands.Any(n => Matches(n, attributes))
                    };
                case JTokenType.String:
                    return _audiences.TryGetValue((string)node, out var audience) && audience != null && Matches(audience, attributes);
                case JTokenType.Object:
                    if ((string)node["type"] != "custom_attribute" || !attributes.TryGetValue((string)node["name"] ?? "", out var actual))
                        return false;
                    return (string)node["match"] switch
                    {
                        "exists" => actual != null,
                        null or "exact" => actual != null && JToken.DeepEquals(JToken.FromObject(actual), node["value"]),
                        _ => false
                    };
                default:
                    return false;
            }
        }

        /// <summary>
        /// The variation the rule's traffic allocation gives this user, from a stable bucket in 0..9999
        /// made from the user id and the rule id; null when the allocation leaves the user out.
        /// </summary>
        static JToken Bucket(JToken rule, string userId)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(userId + (string)rule["id"]));
            var bucket = BitConverter.ToUInt32(hash) % 10000;
            var entityId = (string)Items(rule["trafficAllocation"]).FirstOrDefault(t => bucket < (long)t["endOfRange"])?["entityId"];
            return Items(rule["variations"]).FirstOrDefault(v => (string)v["id"] == entityId);
        }

        static JToken Typed(JToken variable, string value)
        {
            if (value == null)
                return JValue.CreateNull();
            return (string)variable["type"] switch
            {
                "boolean" => bool.Parse(value),
                "integer" => long.Parse(value, System.Globalization.CultureInfo.InvariantCulture),
                "double" => double.Parse(value, System.Globalization.CultureInfo.InvariantCulture),
                "json" => JToken.Parse(value),
                _ when (string)variable["subType"] == "json" => JToken.Parse(value),
                _ => value
            };
        }

        static IEnumerable<JToken> Items(JToken list) => list as JArray ?? Enumerable.Empty<JToken>();

        static Dictionary<string, JToken> Index(JToken list, string keyName) =>
            Items(list).Where(item => item[keyName] != null).GroupBy(item => (string)item[keyName]).ToDictionary(g => g.Key, g => g.First());
    }
}
