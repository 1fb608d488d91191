/*
 * Holds the file settings for one clsno as plain get/set properties over private fields, marked
 * Serializable. It has no id property, so clsno is the only identifying value the type carries.
 */
using System;

namespace Pelnolia.Cms.Model
{
    /// <summary>
    /// 模块表实体类
    /// </summary>
    [Serializable]
    public class TempletInfo
    {
        private string _clsno;

        private string _indexfile;

        private string _listfile;

        private string _showfile;

        private string _createpath;

        /// <summary>
        /// ismap is a plain int, not a bool, so it reads 0 when unset and accepts any int value.
        /// </summary>
        private int _ismap;

        public string clsno { get { return _clsno; } set { _clsno = value; } }

        public string indexfile { get { return _indexfile; } set { _indexfile = value; } }

        public string listfile { get { return _listfile; } set { _listfile = value; } }

        public string showfile { get { return _showfile; } set { _showfile = value; } }

        public string createpath { get { return _createpath; } set { _createpath = value; } }

        public int ismap { get { return _ismap; } set { _ismap = value; } }
    }
}
