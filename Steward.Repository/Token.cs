/*
 * Carries one access_token string, with no behavior of its own.
 */
using System;

namespace Steward.Repository
{
    public class Token
    {
        public String access_token { get; set; }
    }


}
