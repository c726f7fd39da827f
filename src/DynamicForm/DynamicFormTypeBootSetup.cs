/*
 * At application setup, passes a callback to context.EachType that registers each type carrying
 * DynamicFormAttribute with DynamicFormBuilder, so CreateAll can later build their forms.
 */
using Moonlit.Boot;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm
{
    /// <summary>
    /// 配置扫描并构建动态表单
    /// </summary>
    public class DynamicFormTypeBootSetup : IApplicationSetup
    {
        public void Setup(IBootSetupContext context)
        {
            //扫描Dynamic的类型
            context.EachType(t =>
            {
                if (t.GetCustomAttribute<DynamicFormAttribute>() != null)
                {
                    DynamicFormBuilder.AddType(t);
                }
            });
        }
    }
}
