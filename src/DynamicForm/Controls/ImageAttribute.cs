/*
 * Maps a property to the image client control and sends the bucket, path, count limit, size,
 * display settings and accepted types as its parameters.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class ImageAttribute : ControlAttribute
    {
        /// <summary>
        /// Set only through the constructor and sent to the client as bucketName.
        /// </summary>
        private readonly string _bucketName;

        public string Path { get; set; }
        public string FileType { get; set; } = "png,jpg,jpeg,bmp";
        /// <summary>
        /// Sent as limit; defaults to one image.
        /// </summary>
        public int Max { get; set; } = 1;

        /// <summary>
        /// Sent as fileSize and defaults to 5.
        /// </summary>
        public int FileSize { get; set; } = 5;

        public int ItemHeight { get; set; } = 100;
        public int ItemWidth { get; set; } = 100;
        public bool ShowFileList { get; set; } = true;
        public bool IsShowTip { get; set; } = true;

        public ImageAttribute(string bucketName, string path)
        {
            _bucketName = bucketName;
            Path = path;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "image";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            // FileType is split on commas into an array, e.g. the default becomes [png, jpg, jpeg,
            // bmp]; spaces after commas stay in the items, and a null FileType throws here.
            return new
            {
                bucketName = _bucketName,
                path = Path,
                limit = Max,
                fileSize = FileSize,
                isShowTip = IsShowTip,
                itemHeight = ItemHeight,
                itemWidth = ItemWidth,
                showFileList = ShowFileList,
                fileType = FileType.Split(",")
            };
        }
    }
}
