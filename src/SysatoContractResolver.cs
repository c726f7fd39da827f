/*
 * Customises Newtonsoft contract creation with camel-case naming and theme-driven value
 * formatting. For each property member, the theme's formatter factory is asked for a formatter.
 * When it returns one, the property gets a FormatJsonConverter that combines that formatter with
 * the theme's JSON reader for the member. Fields, and properties without a formatter, keep the
 * default serialization.
 */
using Moonlit.Formatting;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Reflection;
using Sysato.AspNetCore.Json;
using Sysato.JsonReaders;
using Sysato.AspNetCore.Thematization;

namespace Sysato.AspNetCore
{
    /// <summary>
    /// 序列化成Json的时设置的resolver
    /// </summary>
    public class SysatoContractResolver : DefaultContractResolver
    {
        private readonly Theme _theme;

        /// <summary>
        /// Built lazily on first use because it needs SysatoApplication.Instance.ServiceProvider,
        /// which must be set before the first contract is resolved.
        /// </summary>
        private IValueFormatterFactory _valueFormatterFactory;
        IValueFormatterFactory ValueFormatterFactory
        {
            get
            {
                if (_valueFormatterFactory == null)
                {
                    _valueFormatterFactory = this._theme.CrateValueFormatterFactory(SysatoApplication.Instance.ServiceProvider);
                }
                return _valueFormatterFactory;
            }
        }
        /// <summary>
        /// 设置主题，即设置渲染的格式化
        /// </summary>
        /// <param name="theme"></param>
        public SysatoContractResolver(Theme theme)
        {
            this._theme = theme;
            // CamelCaseNamingStrategy lowercases the leading character, so a property TraceId with
            // no explicit name is written as traceId.
            this.NamingStrategy = new CamelCaseNamingStrategy();
        }


        /// <summary>
        /// 渲染属性
        /// </summary>
        /// <param name="member"></param>
        /// <param name="memberSerialization"></param>
        /// <returns></returns>
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            // The base property supplies the name and accessors; only its Converter is replaced,
            // and only when a formatter exists.
            JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);

            Type memberInfoType = GetMemberInfoType(member);


            var jsonConverter = this.CreateJsonConverter(memberInfoType, member);
            if (jsonConverter != null)
            {
                jsonProperty.Converter = jsonConverter;
            }

            return jsonProperty;
        }

        private JsonConverter CreateJsonConverter(Type memberInfoType, MemberInfo member)
        {
            // Fields fall through to null here, so they never get a formatting converter.
            if (member is PropertyInfo propertyInfo)
            {
                var valueFormatter = this.ValueFormatterFactory.CreateValueFormatter(propertyInfo);
                if (valueFormatter != null)
                {
                    return new FormatJsonConverter(valueFormatter, this._theme.GetJsonReader(member), member.Name);
                }
            }
            return null;
        }

        private Type GetMemberInfoType(MemberInfo member)
        {
            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    return ((FieldInfo)member).FieldType;
                case MemberTypes.Property:
                    return ((PropertyInfo)member).PropertyType;
            }
            return null;
        }
    }
}
