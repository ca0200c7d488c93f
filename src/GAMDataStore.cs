using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using GeneXus.Utils;

namespace GeneXus.Security.API
{
	/// <summary>
	/// The repositories of connection.gam, with their users and sessions, read from the current
	/// directory once per process and kept in memory; new users and sessions are added here.
	/// </summary>
	public static class GAMDataStore
	{
		/// <summary>One repository of connection.gam: its "user" and "session" arrays.</summary>
		class Entry : GxUserType
		{
			public SdtCacheRepository Repository = new SdtCacheRepository(null);
			public GXBaseCollection<SdtUserSDT> gxTpr_User { get; set; } = new GXBaseCollection<SdtUserSDT>(null, "UserSDT", "");
			public GXBaseCollection<SdtSessionSDT> gxTpr_Session { get; set; } = new GXBaseCollection<SdtSessionSDT>(null, "SessionSDT", "");
		}

		static readonly List<Entry> entries = Load();

		static List<Entry> Load( )
		{
			List<Entry> list = new List<Entry>();
			foreach ( JsonNode node in JsonNode.Parse(File.ReadAllText("connection.gam")).AsArray() )
			{
				string json = node.ToJsonString();
				Entry entry = new Entry();
				entry.FromJSonString(json, null);
				entry.Repository.FromJSonString(json, null);
				list.Add(entry);
			}
			return list;
		}

		static Entry Lookup( string repositoryGuid )
		{
			return entries.Find(e => StringUtil.StrCmp(e.Repository.gxTpr_Guid, repositoryGuid) == 0);
		}

		/// <summary>The entry of that repository, or an empty one that nothing else sees.</summary>
		static Entry Find( string repositoryGuid )
		{
			return Lookup(repositoryGuid) ?? new Entry();
		}

		/// <summary>The repository with that GUID, the first one for an empty GUID, else null.</summary>
		public static SdtCacheRepository GetRepository( string repositoryGuid )
		{
			if ( string.IsNullOrEmpty(StringUtil.RTrim(repositoryGuid)) )
			{
				return entries.Count > 0 ? entries[0].Repository : null;
			}
			return Lookup(repositoryGuid)?.Repository;
		}

		public static List<SdtUserSDT> Users( SdtCacheRepository repository )
		{
			lock ( entries )
			{
				return new List<SdtUserSDT>(Find(repository.gxTpr_Guid).gxTpr_User);
			}
		}

		public static List<SdtSessionSDT> Sessions( SdtCacheRepository repository )
		{
			lock ( entries )
			{
				return new List<SdtSessionSDT>(Find(repository.gxTpr_Guid).gxTpr_Session);
			}
		}

		public static void AddUser( SdtCacheRepository repository, SdtUserSDT user )
		{
			lock ( entries )
			{
				Find(repository.gxTpr_Guid).gxTpr_User.Add(user);
			}
		}

		public static void AddSession( SdtCacheRepository repository, SdtSessionSDT session )
		{
			lock ( entries )
			{
				Find(repository.gxTpr_Guid).gxTpr_Session.Add(session);
			}
		}

		/// <summary>The user record with that GUID, else null.</summary>
		public static SdtUserSDT User( SdtCacheRepository repository, string userGuid )
		{
			if ( string.IsNullOrEmpty(StringUtil.RTrim(userGuid)) )
			{
				return null;
			}
			return Users(repository).Find(u => StringUtil.StrCmp(u.gxTpr_Guid, userGuid) == 0);
		}
	}
}
