/*
 * Maps each validation attribute type to the rule object that describes it to the client. It uses
 * a static dictionary that is filled with three rules when the class is first used.
 */
using Sysato.AspNetCore.DynamicForm.ValidationRule;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.DynamicForm
{
    public class GetRuleContext
    {
        public  ValidationAttribute ValidAttr { get; set; }
    }

    public class ValidationRuleFactory
    {
        private static Dictionary<Type, IValidationRule> Rules = new Dictionary<Type, IValidationRule>();

        static ValidationRuleFactory()
        {
            Register(typeof(RequiredAttribute), new RequiredValidationRule());
            Register(typeof(DataTypeAttribute), new DataTypeValidationRule());
            Register(typeof(StringLengthAttribute), new StringLengthValidationRule());

        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a type that is already registered, so each
        /// type can be registered only once; every lookup then shares that one rule instance.
        /// </summary>
        public static void Register(Type type, IValidationRule rule)
        {
            Rules.Add(type, rule);
        }
        public static IValidationRule GetValidationRule(ValidationAttribute attr)
        {
            // Matches the exact runtime type, so a subclass of RequiredAttribute is not found and
            // reaches the throw below.
            if (Rules.TryGetValue(attr.GetType(), out var rule))
            {
                return rule;
            }

            throw new NotSupportedException("不支持的验证规则" + attr.GetType().FullName);
        }
    }

}
