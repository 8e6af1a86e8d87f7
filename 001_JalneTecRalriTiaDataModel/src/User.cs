/*
 * Entity for one user row with an optional Role, held as a nullable RoleId plus reference, and a
 * Tokens list of UserToken rows, each pointing back through UserId and User.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the User table; the compiled model binds each property by its backing field.
/// </summary>
public class User
{
    [Key]
    public int UserId { get; set; }
    public int AutoLogOffMinutes { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? CredentialsChanged { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool Enabled { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string? Level { get; set; }
    public string Name { get; set; }
    public string? PasswordHash { get; set; }
    public string Pin { get; set; }
    public int? RoleId { get; set; }
    public int SortOrder { get; set; }
    public string? WebAuthMethod { get; set; }
    public Role? Role { get; set; }
    /// <summary>
    /// Starts empty, so a new user can have tokens added without a null check.
    /// </summary>
    public List<UserToken> Tokens { get; set; } = new List<UserToken>();
}
