/*
 * Contract for licence checks on expiry, full and demo states, member counts and storage quota.
 * The checks that take a ref string also return error text.
 */
using System.Collections.Generic;

namespace CloudInterfaces
{
    public interface ILicenseValidator
    {

        bool CheckForExpiry(ref string  rstrErr);
        bool CheckForFullValid(ref string rstrErr);
        bool CheckForDemo(ref string rstrErr);
        bool AddMembers(List<string> lstrMembers, ref string rstrErr);
        bool CheckStorageLeft(long lFileSize);
        bool AddStorage(long lFileSize);
        int GetRemainingMemberCount();
        long GetRemaingingStorageSize();
        List<string> GetConsumedMembers();
    }
}
