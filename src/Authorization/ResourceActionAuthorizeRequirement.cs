/*
 * Marker requirement with no data, handled by ResourceActionAuthorizeRequirementHandler.
 */
using Microsoft.AspNetCore.Authorization;

namespace Sysato.AspNetCore.Authorization;

public class ResourceActionAuthorizeRequirement : IAuthorizationRequirement
{ }
