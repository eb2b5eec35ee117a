/*
 * Provides static helpers that walk WPF element trees. The parent finders follow only
 * VisualTreeHelper's visual parents. The child finders search visual children depth-first, each
 * node before its children and the first child's subtree before the next child. The ancestor
 * finders use the private GetParent, which prefers the logical parent. "Assignable" variants also
 * match subclasses; the others need the exact runtime type. includeNode decides whether the
 * starting node itself is a candidate.
 */
using System.Windows;
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SkinPackage.Controls.ToolTipControl.Util
{
    public class VisualTree
    {
        #region Parent finders

        public static T FindAssignableParent<T>(DependencyObject node, bool includeNode)
            where T : DependencyObject 
        {
            return FindAssignableParent(node, typeof(T), includeNode) as T;
        }

        public static DependencyObject FindAssignableParent(DependencyObject node, Type type, bool includeNode)
        {
            if (node != null && includeNode && type.IsAssignableFrom(node.GetType()))
                return node;
            return FindAssignableParent(node, type);
        }
        
        public static T FindAssignableParent<T>(DependencyObject node)
            where T : DependencyObject
        {
            return FindAssignableParent(node, typeof(T)) as T;
        }

        /// <summary>
        /// The do-while moves up before testing, so the start node is never returned here. The
        /// result is the nearest visual ancestor of the type or a subclass, or null.
        /// </summary>
        public static DependencyObject FindAssignableParent(DependencyObject node, Type type)
        {
            if (node == null)
            {
                return null;
            }

            do
            {
                node = VisualTreeHelper.GetParent(node);

            }
            while (node != null && !type.IsAssignableFrom(node.GetType()));

            return node;
        }

        public static T FindParent<T>(DependencyObject node, bool includeNode) where T : DependencyObject
        {
            return FindParent(node, typeof(T), includeNode) as T;
        }

        public static DependencyObject FindParent(DependencyObject node, Type type, bool includeNode)
        {
            if (node != null && includeNode && type == node.GetType())
                return node;
            return FindParent(node, type);
        }
        
        public static T FindParent<T>(DependencyObject node) where T : DependencyObject
        {
            return FindParent(node, typeof(T)) as T;
        }

        /// <summary>
        /// Matches the exact type only. The loop continues only while the current node is a Visual
        /// or Visual3D, so it stops and returns null at a non-visual parent.
        /// </summary>
        public static DependencyObject FindParent(DependencyObject node, Type type)
        {
            while ((node is Visual || node is Visual3D) && node != null)
            {
                node = VisualTreeHelper.GetParent(node);
                if (node != null && type == node.GetType())
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Climbs while the parent is a FrameworkElement and returns the highest one reached, which
        /// is Curr itself when its parent is null or not a FrameworkElement.
        /// </summary>
        public static FrameworkElement FindTopElement(FrameworkElement Curr)
        {
            FrameworkElement Prev;
            FrameworkElement I = Curr;
            do
            {
                Prev = I;
                I = VisualTreeHelper.GetParent(Prev) as FrameworkElement;
            }
            while (I != null);
            return Prev;
        }

        /// <summary>
        /// Tests Curr before its ancestors and stops at the first parent that is not a
        /// FrameworkElement, returning null when no name matched.
        /// </summary>
        public static FrameworkElement FindParentName(FrameworkElement Curr, string Name)
        {
            FrameworkElement Prev;
            FrameworkElement I = Curr;
            do
            {
                if (I.Name == Name)
                    return I;
                Prev = I;
                I = VisualTreeHelper.GetParent(Prev) as FrameworkElement;
            }
            while (I != null);
            return null;
        }
        #endregion

        #region Child finders

        public static T FindAssignableChild<T>(DependencyObject node, bool includeNode) where T : DependencyObject
        {
            return FindAssignableChild(node, typeof(T), includeNode) as T;
        }

        /// <summary>
        /// With includeNode false the start node is skipped, but its descendants are still tested,
        /// each including itself, through the two-argument overload.
        /// </summary>
        public static DependencyObject FindAssignableChild(DependencyObject node, Type type, bool includeNode)
        {
            if (includeNode && type.IsAssignableFrom(node.GetType()))
                return node;
            return FindAssignableChildRec(node, type);
        }

        public static T FindAssignableChild<T>(DependencyObject node) where T : DependencyObject
        {
            return FindAssignableChild(node, typeof(T)) as T;
        }

        public static DependencyObject FindAssignableChild(DependencyObject node, Type type)
        {
            if (type.IsAssignableFrom(node.GetType()))
                return node;
            return FindAssignableChildRec(node, type);
        }

        /// <summary>
        /// Returns the first match in depth-first order, so a match deep in the first child's
        /// subtree wins over a direct match in a later child.
        /// </summary>
        static DependencyObject FindAssignableChildRec(DependencyObject node, Type type)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(node);
            for (int i = 0; i < childCount; i++)
            {
                var v = VisualTreeHelper.GetChild(node, i);

                DependencyObject ret = FindAssignableChild(v, type);
                if (ret != null)
                {
                    return ret;
                }
            }
            return null;
        }

        public static T FindChild<T>(DependencyObject node, bool includeNode) where T : DependencyObject
        {
            return FindChild(node, typeof(T), includeNode) as T;
        }

        /// <summary>
        /// The start node is tested against the exact type only when includeNode is true.
        /// </summary>
        public static DependencyObject FindChild(DependencyObject node, Type type, bool includeNode)
        {
            if (includeNode && type == node.GetType())
                return node;
            // Below the node itself, its children and their subtrees are searched in order.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(node); i++)
            {
                DependencyObject ret = FindChild(VisualTreeHelper.GetChild(node, i), type);
                if (ret != null)
                    return ret;
            }
            return null;
        }

        /// <summary>
        /// Matches by Name, testing the node itself only when includeNode is true, and delegates
        /// each child subtree to the name search below.
        /// </summary>
        public static FrameworkElement FindChild(FrameworkElement node, string name, bool includeNode)
        {
            if (includeNode && name == node.Name)
                return node;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(node); i++)
            {
                FrameworkElement ret = FindChild(VisualTreeHelper.GetChild(node, i), name);
                if (ret != null)
                    return ret;
            }
            return null;
        }

        public static T FindChild<T>(DependencyObject node) where T : DependencyObject
        {
            return FindChild(node, typeof(T)) as T;
        }

        public static DependencyObject FindChild(DependencyObject node, Type type)
        {
            //confirm node is valid
            if (node == null)
            {
                return null;
            }

            if (type == node.GetType())
            {
                return node;
            }

            int childCount = VisualTreeHelper.GetChildrenCount(node);
            for (int i = 0; i < childCount; i++)
            {
                var v = VisualTreeHelper.GetChild(node, i);

                DependencyObject ret = FindChild(v, type);
                if (ret != null)
                {
                    return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Children that are null are skipped. A node that is not a FrameworkElement cannot match
        /// by name, but its children are still searched.
        /// </summary>
        public static FrameworkElement FindChild(DependencyObject node, string name)
        {
            //confirm node is valid
            if (node == null)
            {
                return null;
            }

            var element = node as FrameworkElement;
            if ((element != null) && (name == element.Name))
            {
                return element;
            }

            int childCount = VisualTreeHelper.GetChildrenCount(node);
            for (int i = 0; i < childCount; i++)
            {
                var v = VisualTreeHelper.GetChild(node, i);
                if (v == null)
                {
                    continue;
                }


                FrameworkElement ret = FindChild(v, name);
                if (ret != null)
                {
                    return ret;
                }
            }
            return null;
        }
        #endregion

        #region Object Ancestors and FEAncestors finders

        /// <summary>
        /// For a content element, the content parent is used first and then its logical Parent. For
        /// a FrameworkElement, the logical Parent is used when it is set. In any other case the
        /// visual parent is used.
        /// </summary>
        static DependencyObject GetParent(DependencyObject obj)
        {
            if (obj == null)
                return null;

            var ce = obj as ContentElement;
            if (ce != null)
            {
                DependencyObject parent = ContentOperations.GetParent(ce);
                if (parent != null)
                    return parent;

                var fce = ce as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            var frameworkElement = obj as FrameworkElement;
            if (frameworkElement != null)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null) return parent;
            }

            return VisualTreeHelper.GetParent(obj);
        }
        /// <summary>
        /// Matching uses "as T", so subclasses of T count and the start object is tested first.
        /// </summary>
        public static T FindAncestorOrSelf<T>(DependencyObject obj)
            where T : DependencyObject
        {
            while (obj != null)
            {
                var objToReturn = obj as T;
                if (objToReturn != null)
                    return objToReturn;

                obj = GetParent(obj);
            }

            return null;
        }

        /// <summary>
        /// Unlike the generic form, this overload matches only the exact runtime type.
        /// </summary>
        public static DependencyObject FindAncestorOrSelf(DependencyObject obj, Type type)
        {
            while (obj != null)
            {
                Type objType = obj.GetType();
                if (objType == type)
                    return obj;

                obj = GetParent(obj);
            }

            return null;
        }

        /// <summary>
        /// The match is tested before the stop type, so an object that is both T and Tstop is
        /// returned rather than ending the search.
        /// </summary>
        public static T FindAncestorOrSelf<T, Tstop>(DependencyObject obj)
            where T : DependencyObject
            where Tstop : DependencyObject
        {
            while (obj != null)
            {
                var objToReturn = obj as T;
                if (objToReturn != null)
                    return objToReturn;

                if (obj as Tstop != null)
                    return null;

                obj = GetParent(obj);
            }

            return null;
        }

        /// <summary>
        /// Both the match and the stop test use exact type equality, and the match is checked
        /// first.
        /// </summary>
        public static DependencyObject FindAncestorOrSelf(DependencyObject obj, Type type, Type stopType)
        {
            while (obj != null)
            {
                Type objType = obj.GetType();
                if (objType == type)
                    return obj;
                if (objType == stopType)
                    return null;
                obj = GetParent(obj);
            }
            return null;
        }

        /// <summary>
        /// The criterion is applied to the start object before its parents, walking via GetParent
        /// until it holds or the chain ends with null.
        /// </summary>
        public static DependencyObject FindParentElementByCriteria(DependencyObject depObj,
            Predicate<DependencyObject> criteria)
        {
            while (depObj != null)
            {
                var isSatisfactory = criteria(depObj);
                if (isSatisfactory) return depObj;

                depObj = GetParent(depObj);
            }

            return null;
        }
        #endregion
    }
}
