using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Role table; the compiled model binds each property by its backing field.
/// </summary>
public class Role
{
    [Key]
    public int RoleId { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool IsAdmin { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public string Permissions { get; set; }
    public List<User> Users { get; set; } = new List<User>();
}
