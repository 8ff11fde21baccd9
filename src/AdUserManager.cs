using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using Net.Sf.Pkcs11.Wrapper;

namespace DradaLor
{
  /// <summary>
  /// This class handles Certificate Authority querying
  /// for active directory accounts and metadata.
  /// </summary>
  static class AdUserManager
  {
    /// <summary>
    /// Stays null until RefreshAdUsers has run once.
    /// </summary>
    public static IList<AdUserPresentation> AdUsers
    { 
      get;
      private set;
    }

    /// <summary>
    /// Determines whether AD user query ready on this OS or not.
    /// 
    /// CAUTION: Works only on Windows
    /// </summary>
    public static bool CanGetAdUsers
    {
      get
      {

        // Checked first because the domain lookup below only works on Windows.
        if (!KernelUtil.IsWindows)
        {
          return false;
        }
        try
        {
          // The result is unused. The call only tests for a domain, since it throws when the
          // machine is not joined to one.
          Domain.GetComputerDomain();
        }
        catch (Exception)
        {

          return false;
        }

        return true;
      }
    }

    /// <summary>
    /// This function enables a search box for AD users based on given username
    /// </summary>
    /// <param name="userName">Searchbox text, username to query</param>
    public static void RefreshAdUsers(string userName = null)
    {
      AdUsers = GetAdUsers(userName);
    }

    /// <summary>
    /// Get ad users.
    /// </summary>
    public static IList<AdUserPresentation> GetAdUsers(string userName = null)
    {
      var adUsers = new List<AdUserPresentation>();
      using (var context = new PrincipalContext(ContextType.Domain))
      {
        using (var searcher = new PrincipalSearcher())
        {
          var filters = new List<UserPrincipal> { new UserPrincipal(context) };
          if (!string.IsNullOrEmpty(userName))
          {
            // The same pattern, e.g. "ali" becomes "*ali*", is set on three properties, each in a
            // filter of its own, because query-by-example combines the properties of one filter
            // with AND. A user found by several filters is listed once. A null or empty userName
            // lists every user.
            var pattern = string.Format("*{0}*", userName);
            filters = new List<UserPrincipal> { new UserPrincipal(context) { Name = pattern }, new UserPrincipal(context) { DisplayName = pattern }, new UserPrincipal(context) { SamAccountName = pattern } };
          }

          var found = new HashSet<Guid?>();
          foreach (var filter in filters)
          {
            searcher.QueryFilter = filter;
            using (var results = searcher.FindAll())
            {
              foreach (var result in results.Where(r => found.Add(r.Guid)))
              {
                DirectoryEntry de = result.GetUnderlyingObject() as DirectoryEntry;
                adUsers.Add(new AdUserPresentation(de));
              }
            }
          }
        }
      }

      // Sorted by cn with the default string comparer. Users with no cn sort first.
      return adUsers.OrderBy(u => u.Cn).ToList();
    }
  }

  class AdUserPresentation
  {
    static string CnPropertyName = "cn";
    static string GivenNamePropertyName = "givenName";
    static string SnPropertyName = "sn";
    static string JobPropertyName = "title";
    static string CompanyPropertyName = "company";
    static string MobilePropertyName = "mobile";

    static string AccountNamePropertyName = "sAMAccountName";
    static string DescriptionPropertyName = "description";

    public DirectoryEntry UserDirectoryEntry { get; private set; }

    public AdUserPresentation(DirectoryEntry userEntry)
    {
      UserDirectoryEntry = userEntry;
    }

    public string Cn
    {
      get
      {
        // Returns null when the attribute is not set on the entry. The same applies to the
        // properties below.
        return (string)UserDirectoryEntry.Properties[CnPropertyName].Value;
      }
    }

    public string AccountName
    {
      get
      {
        return (string)UserDirectoryEntry.Properties[AccountNamePropertyName].Value;
      }
    }

    public string FirstName
    {
      get
      {
        return (string)UserDirectoryEntry.Properties[GivenNamePropertyName].Value;
      }
    }

    public string LastName
    {
      get
      {
        return (string)UserDirectoryEntry.Properties[SnPropertyName].Value;
      }
    }

    public string Company
    {
      get
      {
        return (string)UserDirectoryEntry.Properties[CompanyPropertyName].Value;
      }
    }

    public string Job
    {
      get
      {
        return (string)UserDirectoryEntry.Properties[JobPropertyName].Value;
      }
    }

    public string CellPhone
    {
      get
      {
        return (string)UserDirectoryEntry.Properties[MobilePropertyName].Value;
      }
    }

    public string Description
    {
        get
        {
            return (string)UserDirectoryEntry.Properties[DescriptionPropertyName].Value;
        }
    }
    
    public override string ToString()
    {
      // For example, "Test User (tuser)". A missing value leaves an empty slot.
      return string.Format("{0} ({1})", Cn, AccountName);
    }
  }
}
