/*
 * A tree node for UI hierarchies, holding a parent link, a child list, a name and a depth (Layer).
 * SetParent and AddChild detach a node from its old parent, append it to the new one, and then
 * recompute Parent and Layer down its whole subtree through ResetChildren. The list constructor
 * does the same fix-up for the children it is given. RemoveChild matches by reference, while
 * Equals and GetHashCode treat nodes with the same Name and Layer as equal.
 */
using System.Collections.Generic;

namespace SpringGUI
{
    public class UITreeData
    {
        public UITreeData Parent;
        public List<UITreeData> ChildNodes;
        public int Layer;
        public string Name = string.Empty;

        /// <summary>
        /// ChildNodes stays null here, so this node needs a list assigned before it can take
        /// children.
        /// </summary>
        public UITreeData()
        {
        }

        /// <summary>
        /// With the default layer of 0, the node is a root at depth 0.
        /// </summary>
        public UITreeData(string name, int layer = 0)
        {
            Name = name;
            Layer = layer;
            Parent = null;

            ChildNodes = new List<UITreeData>();
        }

        public UITreeData(string name, List<UITreeData> childNodes, int layer = 0)
        {
            Name = name;

            Parent = null;

            // The caller's list is used as it is, not copied, so later changes to it show up in
            // the tree.
            ChildNodes = childNodes;
            if (ChildNodes == null)
            {
                ChildNodes = new List<UITreeData>();
            }

            Layer = layer;
            // This gives depth-first parent links and layers: from layer 0, children become 1 and
            // grandchildren 2.
            ResetChildren(this);
        }

        public void SetParent(UITreeData parent)
        {
            // The node leaves its old parent first, so it is never listed under two parents.
            // Re-adding to the same parent moves it to the end.
            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }

            Parent = parent;
            // A null parent throws here. For example, under a parent at layer 2, this node becomes
            // 3 and its children become 4.
            Layer = parent.Layer + 1;

            parent.ChildNodes.Add(this);

            ResetChildren(this);
        }

        public void AddChild(UITreeData child)
        {
            AddChild(new UITreeData[] {child});
        }

        public void AddChild(IEnumerable<UITreeData> children)
        {
            // Each child is reparented in enumeration order and appended in that order.
            foreach (UITreeData child in children)
            {
                child.SetParent(this);
            }
        }

        public void RemoveChild(UITreeData child)
        {
            RemoveChild(new UITreeData[] {child});
        }

        /// <summary>
        /// The == operator is not overloaded here, so matching is by reference. Children that are
        /// not found are ignored. A removed child keeps its old Parent and Layer until SetParent
        /// overwrites them.
        /// </summary>
        public void RemoveChild(IEnumerable<UITreeData> children)
        {
            foreach (UITreeData child in children)
            {
                for (int i = 0; i < ChildNodes.Count; i++)
                {
                    if (child == ChildNodes[i])
                    {
                        ChildNodes.RemoveAt(i);
                        // Only the first match is removed, so a node listed twice keeps its later
                        // entry.
                        break;
                    }
                }
            }
        }

        public void ClearChildren()
        {
            // The former children become roots, and the emptied list takes new children.
            foreach (UITreeData child in ChildNodes)
            {
                child.Parent = null;
            }
            ChildNodes.Clear();
        }

        /// <summary>
        /// This recurses once per descendant, so call depth grows with tree depth.
        /// </summary>
        private void ResetChildren(UITreeData treeData)
        {
            for (int i = 0; i < treeData.ChildNodes.Count; i++)
            {
                UITreeData child = treeData.ChildNodes[i];
                child.Parent = treeData;
                child.Layer = treeData.Layer + 1;
                ResetChildren(child);
            }
        }

        public override bool Equals(object obj)
        {
            UITreeData other = obj as UITreeData;
            if (other == null)
            {
                return false;
            }

            // Two distinct nodes with the same name at the same depth compare equal, which affects
            // Contains and dictionary lookups. A null Name on other throws.
            return other.Name.Equals(Name) && other.Layer.Equals(Layer);
        }

        public override int GetHashCode()
        {
            // Built from the same Name and Layer that Equals compares.
            int hashCode = Layer;
            hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
            return hashCode;
        }
    }
}
