using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.DynamicForm;

namespace Sysato.AspNetCore.IntegratedMessage
{
    /// <summary>
    /// The app's dynamic forms, sent to the platform at registration.
    /// </summary>
    public class FormRegistrationMessage
    {
        public List<DynamicFormData> Forms { get; set; } = new List<DynamicFormData>();
    }

    /// <summary>
    /// The app's guarded actions, sent to the platform at registration.
    /// </summary>
    public class PermissionRegistrationMessage
    {
        public List<ActionPermission> Permissions { get; set; } = new List<ActionPermission>();
    }

    public class MenuRegistrationMessage
    {
    }

    public class DictRegistrationMessage
    {
    }

    public class DomainRegistrationMessage
    {
    }

    /// <summary>
    /// A notice from the platform to the app.
    /// </summary>
    public class SysNoticeMessage
    {
        public SysatoNoticeType NoticeType { get; set; }
    }
}
