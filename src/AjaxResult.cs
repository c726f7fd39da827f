/*
 * Defines the JSON envelope that WebConsoleControllerAttribute wraps handled controller responses
 * and ajax exceptions in: a numeric code, a payload or an error message, the request trace id and
 * a formatted end time. The error overload of Create copies per-field validation messages. The
 * success overload fixes the code at 200 and leaves Error null.
 */
using Moonlit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sysato.AspNetCore
{
    /// <summary>
    /// JSON返回格式
    /// </summary>
    public class AjaxResult
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public static int CodeInternalServerError = 500;
        public static int CodeBadRequestServerError = 400; // 参数错误
        public static int UnauthorizationError = 401; // 授权错误
        public static int AccessDenied = 403; // 禁止访问
        /// <summary>
        /// 成功状态吗
        /// 200
        /// </summary>
        public static int CodeSuccess = 200;

        /// <summary>
        /// Under Newtonsoft serialization these attribute names set the JSON keys that clients
        /// read, such as extend_data and trace_id.
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("data")]
        public object Data { get; set; }
        [JsonProperty("extend_data")]
        public Object ExtendData { get; set; }
        /// <summary>
        /// 错误信息
        /// 当是成功响应时为null
        /// 当是失败响应时为响应描述，很可能是给用户看的
        /// </summary>
        [JsonProperty("error")]
        public string Error { get; set; }

        /// <summary>
        /// debug过程输出
        /// </summary>
        [JsonProperty("debug_infomation")]
        public string DebugInformation { get; set; } = "";
        /// <summary>
        /// 请求任务创建的时间
        /// </summary>
        [JsonProperty("end_at")]
        public string EndAt { get; set; } = SystemClock.Now.ToString("yyyy-MM-dd HH:mm:ss");
        [JsonProperty("trace_id")]
        public string TraceId { get; set; }

        /// <summary>
        /// 当响应失败时返回此属性
        /// 用于保存表单提交时子成员验证错误
        /// 例如
        /// member_errors = {
        ///     'name'=>    '姓名错误'
        /// }
        /// </summary>
        [JsonProperty("member_errors")]
        public Dictionary<string, string> MemberErrors { get; set; } = new Dictionary<string, string>();

        public static AjaxResult Create(string traceId, int code, string error, IDictionary<string, string> memberErrors = null)
        {
            AjaxResult res = new AjaxResult
            {
                TraceId = traceId,
                Error = error,
                Code = code
            };
            // With null memberErrors the default empty dictionary stays, so member_errors
            // serializes as an empty object, not null; otherwise ToDictionary copies the entries
            // into a new dictionary.
            if (memberErrors != null)
            {
                res.MemberErrors = memberErrors.ToDictionary(x => x.Key, x => x.Value);
            }
            return res;
        }
        /// <summary>
        /// The return type is object rather than AjaxResult; the result carries the data with Error
        /// left null and MemberErrors empty.
        /// </summary>
        public static object Create(string traceId, object data)
        {
            return new AjaxResult { TraceId = traceId, Data = data, Code = CodeSuccess };
        }
    }
}
