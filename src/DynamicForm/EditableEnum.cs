/*
 * Three editing modes, Normal, ReadOnly and Disabled, numbered from zero.
 */
namespace Sysato.AspNetCore.DynamicForm
{
    public enum EditableEnum
    {
        Normal,
        ReadOnly,
        Disabled
    }
}
