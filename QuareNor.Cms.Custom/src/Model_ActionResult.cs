/*
 * Serializable result envelope with public fields for a success flag, an error message, a redirect
 * URL and a payload. The parameterless and payload constructors set success to true; the other two
 * take it explicitly.
 */
using System;

namespace QuareNor.Cms.Custom
{
    [Serializable]
    public class Model_ActionResult
    {
        public bool success;
        public string error;
        public string gotourl;
        public object result;

        public Model_ActionResult()
        {
            success = true;
        }
        public Model_ActionResult(object _result)
        {
            success = true;
            result = _result;
        }

        public Model_ActionResult(bool _success, string _error)
        {
            success = _success;
            error = _error;
        }

        public Model_ActionResult(bool _success, string _error, string _gotourl)
        {
            success = _success;
            error = _error;
            gotourl = _gotourl;
        }
    }
}
