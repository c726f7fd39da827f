/*
 * Maps a property to the html client control and passes the image upload path and bucket name from
 * the constructor through as its parameters.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{

    public class HtmlAttribute : ControlAttribute
    {
        public string ImageUploadPath { get; }
        public string ImageBucketName { get; }

        public HtmlAttribute(string imageUploadPath, string imageBucketName)
        {
            ImageUploadPath = imageUploadPath;
            ImageBucketName = imageBucketName;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "html";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            // These member names become the parameter keys the client sees.
            return new { imageUploadPath = ImageUploadPath, imageBucketName = ImageBucketName };
        }
    }
}
