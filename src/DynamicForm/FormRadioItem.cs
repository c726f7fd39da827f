/*
 * A plain pair of Text and Value strings with no behaviour.
 */
namespace Sysato.AspNetCore.DynamicForm
{
    public class FormRadioItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
