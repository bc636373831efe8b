using System;
using System.Collections.Generic;

namespace AldaLix
{
    public class Recipients : List<Recipient>
    {
        /// <summary>
        /// Returns false, adding nothing, when the address is already listed (any case).
        /// </summary>
        public bool AddRecipient(Recipient R)
        {
            if (Exists(Listed => String.Equals(Listed.EmailAddress, R.EmailAddress, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            Add(R);
            return true;
        }
    }
}
