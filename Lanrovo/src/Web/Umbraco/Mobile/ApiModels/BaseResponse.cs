/*
 * Wraps API results with a list of status messages, counts of those messages by severity, and a
 * cache expiry time. StatusMessage carries one error code, severity and text; BaseResponse<T> adds
 * a typed Data payload on top, and its constructor runs after the base one sets Messages and
 * CacheExpiration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class StatusMessage
    {
        public ErrorCodeType ErrorCode { get; set; }

        public MessageType Type { get; set; }

        public string Message { get; set; }
    }

    public class BaseResponse
    {
        public List<StatusMessage> Messages { get; set; }

        /// <summary>
        /// Each count filters Messages by Type, so Messages must be non-null when these are read.
        /// </summary>
        public int ErrorCount { get { return Messages.Count(p => p.Type == MessageType.Error); } }
        public int WarningCount { get { return Messages.Count(p => p.Type == MessageType.Warning); } }
        public int InformationCount { get { return Messages.Count(p => p.Type == MessageType.Information); } }
        public DateTime CacheExpiration { get; set; }

        public BaseResponse()
        {
            Messages = new List<StatusMessage>();
            // The expiry is set once at construction, five minutes past the UTC time at that
            // moment.
            CacheExpiration = DateTime.UtcNow.AddMinutes(5);
        }

        public string FriendlyStatusMessages
        {
            get
            {
                StringBuilder result = new StringBuilder();

                // A null or empty list yields a fixed placeholder instead of an empty string;
                // otherwise each message text is followed by a newline.
                if (Messages == null || Messages.Count == 0)
                {
                    result.Append("No error messages returned");
                    return result.ToString();
                }

                foreach (StatusMessage message in Messages)
                {
                    result.AppendLine(message.Message);
                }

                return result.ToString();
            }
        }
    }

    public class BaseResponse<T> : BaseResponse
    {
        public T Data { get; set; }

        public BaseResponse()
        {
            Data = default(T);
        }
    }
}
