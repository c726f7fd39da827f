/*
 * During service configuration, adds each enumerated type that derives, directly or indirectly,
 * from Enumeration to the shared EnumerationTypes.EnumTypes collection; IsSubclassOf excludes
 * Enumeration itself.
 */
using Moonlit;
using Moonlit.App;
using Moonlit.Domain;

namespace Sysato.AspNetCore.Modular
{
    /// <summary>
    /// 枚举器安装类
    /// </summary>
    public class EnumerationTypeInstaller : IModuleInstaller
    {
        public void Install(IConfigureServicesContext context)
        {
            context.EachType(t=> {

                if (t.IsSubclassOf(typeof(Enumeration)))
                {
                    EnumerationTypes.EnumTypes.Add(t);
                }
            });
        }
    }
}
