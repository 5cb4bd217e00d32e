/*
 * Holds a five-part dotted version string and compares versions by parts of it. The constructor
 * takes the parts only when the split gives exactly five, otherwise all fields keep the defaults
 * 1.0.0.0.0. CompareTo orders by the major part as a string, then by the protocol part as an
 * integer. BuildVerCompareTo compares only the build part.
 */
using System;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.Core.Helper
{
	public class VersionDRAVEVAN
	{
	    public string majorVer = "1";
	    public string sdkVer = "0";
	    public string protocolVer = "0";
	    public string buildVer = "0";
	    public string channelVer = "0";
	
		public VersionDRAVEVAN(string ver)
		{
			// For example, "2.1.3.45.7" gives major 2, sdk 1, protocol 3, build 45 and channel 7,
			// while "2.1.3" leaves all defaults.
			string[] tempVersion = ver.Split('.');
			if(tempVersion.Length == 5)
			{
				majorVer = tempVersion[0];
    		    sdkVer = tempVersion[1];
    		    protocolVer = tempVersion[2];
    		    buildVer = tempVersion[3];
    		    channelVer = tempVersion[4];
			}
		}

		public string GetVersion()
		{
			return majorVer+"."+sdkVer+"."+protocolVer+"."+buildVer+"."+channelVer;
		}
		public int CompareTo(VersionDRAVEVAN version)
		{
			// A null argument counts as equal.
			if(version == null)
			{
				return 0;
			}
			// String comparison, so "10" compares less than "9".
			int ret = majorVer.CompareTo(version.majorVer);
			if(ret != 0)
			{
				return ret;
			}
		    // If either protocol part fails to parse, the exception is swallowed and ret stays 0
		    // from the major check, so the versions count as equal. The sdk, build and channel
		    // parts are never compared here.
		    try
    		{
    		    int protocol = int.Parse(protocolVer);
    		    int otherVersion = int.Parse(version.protocolVer);
    		    if (protocol > otherVersion)
    		    {
    		        ret = 1;
    		    }
    		    else if (protocol < otherVersion)
    		    {
    		        ret = -1;
    		    }
    		    else
    		    {
    		        ret = 0;
    		    }
    		}
    		catch (Exception)
    		{
    		}
			if(ret != 0)
			{
				return ret;
			}
			return ret;

		}

        /// <summary>
        /// Returns 0 when the build part does not parse as an integer.
        /// </summary>
        public int BuildVerCompareTo(int nBuildVerOther)
        {
            int iRes = 0;
            try
            {
                int v1 = int.Parse(buildVer);
                if (v1 > nBuildVerOther)
                {
                    iRes = 1;
                }
                else if (v1 < nBuildVerOther)
                {
                    iRes = -1;
                }
                else
                {
                    iRes = 0;
                }
            }
            catch (Exception)
            {
            }
            return iRes;
        }

		/// <summary>
		/// A null argument or an unparsable build part on either side gives 0.
		/// </summary>
		public int BuildVerCompareTo(VersionDRAVEVAN version)
		{
			int iRes = 0;
			if(version == null)
			{
				return 0;
			}
			try
			{
				int v1 = int.Parse(buildVer);
				int v2 = int.Parse(version.buildVer);
				if (v1 > v2)
				{
					iRes = 1;
				}
				else if (v1 < v2)
				{
					iRes = -1;
				}
				else
				{
					iRes = 0;
				}
			}
			catch (Exception)
			{
			}
			return iRes;
		}
	}
}
