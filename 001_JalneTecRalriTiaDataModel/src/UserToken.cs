using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the UserToken table; the compiled model binds each property by its backing field.
/// </summary>
public class UserToken
{
    [Key]
    public int UserTokenId { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool Enabled { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public string Token { get; set; }
    public int UserId { get; set; }
    public User? User { get; set; }
}
