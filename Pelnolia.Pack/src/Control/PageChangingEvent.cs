/*
 * Carries the page index and page size that a pager is about to switch to. Because the args derive
 * from CancelEventArgs, a handler can set Cancel to stop the change.
 */
namespace Pelnolia.Pack.Control
{
    public delegate void PageChangingEventHandler(object src, PageChangingEventArgs e);


    public sealed class PageChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly int _newpageindex = 0;
        private readonly int _newpagesize = 0;
        public PageChangingEventArgs(int newPageIndex, int newPageSize)
        {
            _newpageindex = newPageIndex;
            _newpagesize = newPageSize;
        }
        public int NewPageIndex
        {
            get
            {
                return _newpageindex;
            }
        }
        public int NewPageSize
        {
            get
            {
                return _newpagesize;
            }
        }


    }
}
