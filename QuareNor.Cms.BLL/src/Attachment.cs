/*
 * Forwards attachment records to the data layer and, on delete, removes the stored file before the
 * row. The paged listing counts matching rows first, then reuses that count and the same filter
 * for the page query.
 */
using System.Data;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 文件附件表(业务逻辑层)
    /// </summary>
    public class Attachment
    {
        private readonly DAL.Attachment dal = new DAL.Attachment();
        #region 基本方法=================
        public AttachmentInfo GetAttachmentInfo(int id)
        {
            return dal.GetAttachmentInfo(id);
        }
        public int GetIdByFilePath(string filepath)
        {
            return dal.GetIdByFilePath(filepath);
        }
        public bool AddAttachment(AttachmentInfo model)
        {
            return dal.AddAttachment(model);
        }
        public bool Update(AttachmentInfo model)
        {
            return dal.Update(model);
        }

        public bool OperationDownCount(int id, string operation, int count)
        {
            return dal.OperationDownCount(id, operation, count);
        }

        public bool Delete(int id)
        {
            // Reads the file_path column for this id. Null means there is no such row, so nothing
            // is deleted and false is returned.
            var obj = dal.GetSingle("file_path", id);
            if (obj != null)
            {
                //小心操作后删除相应文件
                string map = Utils.GetMapPath(obj.ToString());
                // If the mapped file exists, it is deleted first, and when that delete fails the
                // row is kept and false is returned, so the row is never removed while its file
                // stays on disk. A file that is already missing still lets the row be deleted.
                if (Utils.FileExists(map))
                {
                    if (Utils.DeleteFile(map))
                        return dal.Delete(id);
                    return false;
                }
                return dal.Delete(id);
            }
            return false;
        }

        public DataTable GetList(int topCount, string andWhere)
        {
            return dal.GetList(topCount, andWhere);
        }
        public DataTable GetList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            recordCount = dal.GetCount(andWhere);
            return dal.GetList(pageSize, currPageCount, recordCount, "*", andWhere, orderBy);
        }
        #endregion
    }
}
