// Stand-in for the host's users, which are no part of this module: a list kept in memory.
using System;
using System.Collections.Generic;

namespace OrchardCore.Users;

public sealed class User
{
    public string Id { get; set; }

    public string UserName { get; set; }

    public string Email { get; set; }
}

public sealed class UserStore
{
    public List<User> Users { get; } = [];

    /// <summary>
    /// Null when no user has that name.
    /// </summary>
    public User FindByName(string userName)
        => Users.Find(user => string.Equals(user.UserName, userName, StringComparison.OrdinalIgnoreCase));
}
