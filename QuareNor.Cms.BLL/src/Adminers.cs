/*
 * Keeps AdminerInfo objects in a CollectionBase list, where the typed indexer casts each stored
 * entry back to AdminerInfo and Add returns the position of the new item.
 */
using System.Web;
using System.Collections;
using System.Collections.Generic;
using QuareNor.Cms;
using QuareNor.Common;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    public class Adminers : System.Collections.CollectionBase
    {
        public AdminerInfo this[int index]
        {
            get
            {
                return (AdminerInfo)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public int Add(AdminerInfo item)
        {
            return List.Add(item);
        }
    }
}
