/*
 * Keeps an in-memory list of certificates the user chose to ignore, each keyed by thumbprint bytes
 * and paired with a stored time. The list round-trips through a StringCollection as "hex;date"
 * strings written with a fixed culture. ImportIgnoredCerts replaces the list and
 * ExportIgnoredCerts serializes it. IsIgnoredCert treats an entry as active for one month after
 * its stored time and drops stale entries as it checks them. The remaining types are plain data
 * holders for expiring certificates and issuers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using NLog;
using Net.Sf.Pkcs11;

namespace DradaLor.CertificateExpiration
{
	class ExpirationManager
	{
		/// <summary>
		/// A fixed culture makes dates written by FormatIgnoredCerts parse back the same way
		/// whatever the machine's locale is.
		/// </summary>
		private static readonly CultureInfo _cultureInfo = CultureInfo.GetCultureInfo("en-US");

		List<IgnoredCert> _ignoredCerts = new List<IgnoredCert>();


		public void ImportIgnoredCerts(StringCollection dataCollection)
		{
			if (dataCollection == null)
			{
				return;
			}
			// Replaces the whole list. A null collection leaves the current list untouched.
			_ignoredCerts = ParseIgnoredCerts(dataCollection).ToList();
		}

		public StringCollection ExportIgnoredCerts()
		{
			var sc = new StringCollection();

			sc.AddRange(FormatIgnoredCerts(_ignoredCerts).ToArray());

			return sc;
		}

		static IEnumerable<IgnoredCert> ParseIgnoredCerts(StringCollection stringCollection)
		{
			foreach (var item in stringCollection)
			{
				string[] split;
				byte[] thumbprint;
				DateTime dateLastShowed;
				try
				{
					// Either ';' or ',' is accepted as a separator. An entry missing a part, or
					// with bad hex or a bad date, is caught below and silently skipped.
					split = item.Split(new[] {';', ','}, StringSplitOptions.RemoveEmptyEntries);
					thumbprint = split[0].StringToByteArray();
					dateLastShowed = DateTime.Parse(split[1], _cultureInfo);
				}
				catch (Exception)
				{
					continue;
				}

				yield return new IgnoredCert(thumbprint, dateLastShowed);
			}
		}

		static IEnumerable<string> FormatIgnoredCerts(IEnumerable<IgnoredCert> ignoredCerts)
		{
			return ignoredCerts.Select(cert => cert.Thumbprint.ToHexString() + ";" + cert.DateTime.ToString(_cultureInfo));
		}

		IgnoredCert GetCert(byte[] thumbprint)
		{
			// Thumbprints are compared by byte content rather than by reference. Returns the first
			// match, or null when none matches.
			return _ignoredCerts.FirstOrDefault(c => c.Thumbprint.SequenceEqual(thumbprint));
		}

		internal bool IsIgnoredCert(byte[] byteThumbprint)
		{
			try
			{
				IgnoredCert ignoredCert;
				if (!TryGetIgnoredCert(byteThumbprint, out ignoredCert))
				{
					return false;
				}
				// An entry stored on the 15th of one month stays ignored until the 15th of the
				// next. After that it is removed from the list and false is returned.
				if (ignoredCert.DateTime.AddMonths(1) > DateTime.Now)
				{
					return true;
				}
				_ignoredCerts.Remove(ignoredCert);
				return false;
			}
			catch
			{
				return false;
			}
		}

		internal bool IsIgnoredCert(string thumbprint)
		{
			try
			{
				// A string that fails hex decoding yields false instead of throwing.
				var byteThumbprint = thumbprint.StringToByteArray();
				return IsIgnoredCert(byteThumbprint);
			}
			catch
			{
				return false;
			}
		}

		bool TryGetIgnoredCert(byte[] thumbprint, out IgnoredCert ignoredCert)
		{
			ignoredCert = null;
			if (thumbprint == null)
			{
				return false;
			}
			try
			{
				ignoredCert = GetCert(thumbprint);
				return ignoredCert != null;
			}
			catch
			{
				return false;
			}
		}

		internal void Add(IgnoredCert ignoredCert)
		{
			// A thumbprint already in the list is not added again, so the existing entry keeps its
			// stored time.
			if (GetCert(ignoredCert.Thumbprint) != null)
			{
				return;
			}
			_ignoredCerts.Add(ignoredCert);
		}

		internal void Remove(byte[] thumbprint)
		{
			var certficate = GetCert(thumbprint);

			if (certficate == null)
				return;

			_ignoredCerts.Remove(certficate);

		}
	}

	class ExpireCert
	{
		public ExpireCert(string tokenSerialNumber, string name, string issuer, long ogrn, int remainingDays,
			string issuerKey, ExpireCertType type)
		{
			TokenSerialNumber = tokenSerialNumber;
			Name = name;
			Issuer = issuer;
			Ogrn = ogrn;
			RemainingDays = remainingDays;
			IssuerSource = issuerKey;
			Type = type;
		}

		public string Name { get; }

		public int RemainingDays { get; }

		public bool WasShowed { get; set; }

		public string Issuer { get; }

		public string IssuerSource { get; }

		public long Ogrn { get; }

		public ExpireCertType Type { get; }

		public string TokenSerialNumber { get; }
	}

	class IgnoredCert
	{
		public byte[] Thumbprint { get; }

		public DateTime DateTime { get; }

		public IgnoredCert(byte[] thumbprint, DateTime dateTime)
		{
			Thumbprint = thumbprint;
			DateTime = dateTime;
		}
	}

	internal class Issuer
	{
		public Issuer(string fullName, Uri address)
		{
			FullName = fullName;
			Address = address;
		}

		string FullName { get; }

		Uri Address { get; }
	}

	internal enum ExpireCertType
	{
		None,
		Certificate,
		PrivateKey
	}
}
