/*
 * Maps a property to the fileupload client control and sends the bucket, path, count limit, size,
 * accepted types and display flags as its parameters.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class UploadFileAttribute : ControlAttribute
    {
        private readonly string _bucketName;

        public string Path { get; set; }
        /// <summary>
        /// Sent as the raw comma-separated string, whereas ImageAttribute splits it into an array;
        /// the default lists image extensions.
        /// </summary>
        public string FileType { get; set; } = "png,jpg,jpeg,bmp";
        /// <summary>
        /// Sent as limit; defaults to one file.
        /// </summary>
        public int Max { get; set; } = 1;

        public int FileSize { get; set; } = 5;

        public bool ShowFileList { get; set; } = true;
        public bool IsShowTip { get; set; } = true;

        public UploadFileAttribute(string bucketName, string path)
        {
            _bucketName = bucketName;
            Path = path;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "fileupload";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new
            {
                bucketName = _bucketName,
                path = Path,
                limit = Max,
                fileSize = FileSize,
                fileType = FileType,
                isShowTip = IsShowTip,
                showFileList = ShowFileList
            };
        }
    }
}
