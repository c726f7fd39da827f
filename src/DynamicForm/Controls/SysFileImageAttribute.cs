/*
 * Maps a property to the sys-file-image client control, marked as custom, with the upload limit,
 * file size and item dimensions as its parameters.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class SysFileImageAttribute : ControlAttribute
    {
        public int Limit { get; set; } = 1;
        public int FileSize { get; set; } = 5;
        public int ItemHeight { get; set; } = 100;
        public int ItemWidth { get; set; } = 100;

        /// <summary>
        /// Unlike ImageAttribute, it takes no bucket or path and reports itself as custom, which
        /// SetControl copies to the field's IsCustom.
        /// </summary>
        public override bool IsCustom => true;

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "sys-file-image";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new
            {
                limit = Limit,
                fileSize = FileSize,
                itemHeight = ItemHeight,
                itemWidth = ItemWidth
            };
        }
    }
}
