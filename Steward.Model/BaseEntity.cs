/*
 * Base of the model classes: ID and Deleted decide whether REST_DB inserts, updates or deletes a
 * row, and an MD5 over the value-type and string properties lets callers tell whether an object
 * changed since InitMD5 took its snapshot. List properties are left out of the hash, so edits
 * inside a child list don't mark the parent changed.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Steward.Model
{
    public class BaseEntity
    {
        private string fMD5;

        public int ID { get; set; }
        public bool Deleted { get; set; }

        private string GetMD5()
        {
            string values = string.Join("|", GetType().GetProperties()
                .Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string))
                .Select(p => p.Name + "=" + p.GetValue(this)));
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(values)));
        }

        public void InitMD5()
        {
            fMD5 = GetMD5();
        }

        public bool IsObjectChanged()
        {
            // With no snapshot taken yet, the object counts as changed.
            return fMD5 == null || fMD5 != GetMD5();
        }
    }
}
