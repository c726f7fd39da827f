namespace Sysato.AspNetCore.Authorization
{
    /// <summary>
    /// None leaves only the login check; Custom takes the attribute's Name.
    /// </summary>
    public enum ActionNameType
    {
        /// <summary>
        /// 使用方法名称
        /// </summary>
        UseActionName,

        /// <summary>
        /// 该方法名称不生效
        /// </summary>
        None,

        /// <summary>
        /// 使用命名
        /// </summary>
        Custom
    }
}
