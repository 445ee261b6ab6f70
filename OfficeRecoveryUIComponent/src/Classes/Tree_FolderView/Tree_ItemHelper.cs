/*
 * Attached properties drive tri-state check boxes in a tree. Setting IsChecked on a node that
 * implements IParentNode pushes a non-null value down to its children. It then recomputes the
 * state of the node stored in ScanParent from that parent's children. Each SetIsChecked call
 * re-enters the change callback, so updates spread down and up the tree. Failures are logged and
 * not rethrown.
 */
#region Namespaces

using System;
using System.Linq;
using System.Windows;

using OfficeRecoveryUIComponent.Classes.Tree_FolderView;

#endregion //Namespaces

namespace OfficeRecoveryUIComponent.Classes.Tree_FolderView
{
    class Tree_ItemHelper : DependencyObject
    {
        #region ~ Attached dependency property methods ~

        static string s_IsCheckedString = "IsChecked";
        
        static string s_ScanParentString = "ScanParent";

        /// <summary>
        /// Nullable so that null can mean a partly checked node; the default is false.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.RegisterAttached(s_IsCheckedString,
            typeof(Nullable<bool>),
            typeof(Tree_ItemHelper),
            new PropertyMetadata(false, OnIsCheckedPropertyChanged));

        public static void OnIsCheckedPropertyChanged(DependencyObject p_dependencyObject,
                                                      DependencyPropertyChangedEventArgs p_PropertyArgs)
        {
            try
            {
                IParentNode<object> l_ItemAsParent = p_dependencyObject as IParentNode<object>;

                DependencyObject l_ChangedItem = p_dependencyObject;

                // A null value is not pushed down, so marking a node mixed keeps each child's own
                // state.
                if (null != l_ItemAsParent && (bool?)p_PropertyArgs.NewValue != null)
                {
                    foreach (var l_Child in l_ItemAsParent.GetChildrenNodes())
                    {
                        SetIsChecked((DependencyObject)l_Child, (Nullable<bool>)p_PropertyArgs.NewValue);
                    }
                }
                if (null != l_ChangedItem)
                {
                    IParentNode<object> l_ScanParentNode = l_ChangedItem.GetValue(ScanParentProperty) as IParentNode<object>;

                    DependencyObject l_ScanParent = l_ChangedItem.GetValue(ScanParentProperty) as DependencyObject;

                    // Checked and unchecked siblings are counted separately; children whose value
                    // is null count in neither.
                    var l_intCheckedCount = l_ScanParentNode?.GetChildrenNodes()?.Where(x => GetIsChecked(x as DependencyObject) == true)?.Count() ?? 0;

                    var l_intUncheckedCount = l_ScanParentNode?.GetChildrenNodes()?.Where(x => GetIsChecked(x as DependencyObject) == false)?.Count() ?? 0;

                    // For example, 2 checked and 1 unchecked give null; 3 checked and none
                    // unchecked give true.
                    if (l_intCheckedCount > 0 && l_intUncheckedCount > 0)
                    {
                        SetIsChecked(l_ScanParent, null);
                    }
                    else if(l_intCheckedCount > 0 )
                    {
                        SetIsChecked(l_ScanParent, true);
                    }
                    else
                    {
                        // Also reached when no ScanParent is set, and then SetIsChecked does
                        // nothing because the target is null.
                        SetIsChecked(l_ScanParent, false);
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors from a node are logged here instead of leaving the property change
                // callback.
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        public static void SetIsChecked(DependencyObject p_dependencyObject, Nullable<bool> p_IsChecked)
        {
            p_dependencyObject?.SetValue(IsCheckedProperty, p_IsChecked);
        }

        public static Nullable<bool> GetIsChecked(DependencyObject p_dependencyObject)
        {
            return (Nullable<bool>)p_dependencyObject?.GetValue(Tree_ItemHelper.IsCheckedProperty);
        }

        /// <summary>
        /// Set through SetParent, and read back as both IParentNode and DependencyObject for the
        /// upward pass.
        /// </summary>
        public static readonly DependencyProperty ScanParentProperty =
            DependencyProperty.RegisterAttached(s_ScanParentString,
            typeof(object),
            typeof(Tree_ItemHelper));

        public static void SetParent(DependencyObject p_DependencyObject, object p_objParent)
        {
            p_DependencyObject?.SetValue(ScanParentProperty, p_objParent);
        }

        public static object GetParent(DependencyObject p_DependencyObject)
        {
            return p_DependencyObject?.GetValue(ScanParentProperty);
        }

        #endregion ~ Attached dependency property methods ~
    }
}
