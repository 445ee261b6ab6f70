using System.Collections.Generic;

namespace OfficeRecoveryUIComponent.Classes.Tree_FolderView
{
    /// <summary>
    /// A tree node whose check state Tree_ItemHelper passes down to its children.
    /// </summary>
    public interface IParentNode<T>
    {
        IEnumerable<T> GetChildrenNodes();
    }
}
