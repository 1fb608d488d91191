/*
 * Serializable holder for three public string fields, all null until assigned.
 */
using System;
namespace Pelnolia.Common
{
    [Serializable]
    public class DString
    {
        public string dstr;
        public string tstr;
        public string mstr;
        public DString()
        {

        }
    }
}
