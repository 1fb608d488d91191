/*
 * Holds one category record as plain get/set properties over private fields, with no checks
 * between them. Values such as clsparentno are stored as given, and nothing here links one
 * CategoryInfo to another. Being marked Serializable, its private fields form the serialized
 * state.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 类别实体类
    /// </summary>
    [Serializable]
    public class CategoryInfo
    {
        private int _id;

        private string _clsno;

        private string _clsname;

        private string _clstag;

        private string _clslist;

        private string _clsparentno;

        /// <summary>
        /// clslistlen and clsorder are nullable and stay null until set, while id is a plain int
        /// and reads 0 when unset.
        /// </summary>
        private int? _clslistlen;

        private int? _clsorder;

        private string _createpath;

        private string _description;

        public int id { get { return _id; } set { _id = value; } }

        public string clsno { get { return _clsno; } set { _clsno = value; } }

        public string clsname { get { return _clsname; } set { _clsname = value; } }

        public string clstag { get { return _clstag; } set { _clstag = value; } }

        public string clslist { get { return _clslist; } set { _clslist = value; } }

        public string clsparentno { get { return _clsparentno; } set { _clsparentno = value; } }

        public int? clslistlen { get { return _clslistlen; } set { _clslistlen = value; } }

        public int? clsorder { get { return _clsorder; } set { _clsorder = value; } }

        public string createpath { get { return _createpath; } set { _createpath = value; } }

        public string description { get { return _description; } set { _description = value; } }
    }
}
