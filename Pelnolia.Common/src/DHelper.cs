/*
 * Turns raw assembly bytes into object instances at run time. Load reads the bytes from a manifest
 * resource of the entry assembly or, failing that, from a file on disk, and passes them through
 * the LoadDLLEventArgs handler when one is attached. Create loads such bytes into the cached
 * assembly field and instantiates a type by name; UnLoad clears that cache so the next Create
 * loads afresh.
 */
using System;
using System.IO;
using System.Reflection;
namespace Pelnolia.Common
{
    public class DHelper
    {
        Assembly assembly;
        private delegate byte[] LoadDLLHandler(byte[] Assembly);
        private event LoadDLLHandler LoadDLLEventArgs;
        public byte[] Load(string lpFileName)
        {
            Assembly curAssembly = Assembly.GetEntryAssembly();
            Stream istream=null;
            try
            {
                if (curAssembly != null)
                    istream = curAssembly.GetManifestResourceStream(curAssembly.GetName().Name + "." + lpFileName);
            }
            finally
            {
                if (istream == null && !File.Exists(lpFileName))
                    throw new Exception(" 找不到文件 :" + lpFileName);
                if (istream == null && File.Exists(lpFileName))
                    istream = new FileStream(lpFileName,FileMode.Open);
            }
            byte[] bt = new byte[istream.Length];
            istream.Read(bt, 0, bt.Length);
            istream.Close();
            if (LoadDLLEventArgs != null)
            {
                return LoadDLLEventArgs(bt);
            }
            return bt;
        }

        public void UnLoad()
        {
            assembly = null;
        }

        public T Create<T>(byte[] rawAssembly,string lpNameSpace, string lpFullClassName)
        {
            object instance = null;
            try
            {
                // The cached assembly is reused only when its simple name equals lpNameSpace;
                // otherwise rawAssembly is loaded and replaces it.
                if (assembly == null || assembly.GetName().Name != lpNameSpace)
                    assembly = Assembly.Load(rawAssembly);
                
                // The true argument makes the type-name lookup ignore case.
                instance = assembly.CreateInstance(lpFullClassName, true, BindingFlags.Default, null, null, System.Globalization.CultureInfo.CurrentCulture, null);
            }
            catch(NullReferenceException ex)
            {
                throw ex;
            }
            return (T)instance;
        }
    }
}
