using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    /// <summary>
    /// 不管是字段验证还是类验证, 都是只有一个字段
    /// </summary>
    /// <typeparam name="TValidationAttribute"></typeparam>
    public class ValidationContext<TValidationAttribute>
    {
        /// <summary>
        /// 验证特性
        /// </summary>
        public TValidationAttribute? ValidationAttribute { get; set; }

        /// <summary>
        /// 被验证字段 null为类验证
        /// </summary>
        public ModelMetadata? ModelMetadata { get; set; }
    }
}
