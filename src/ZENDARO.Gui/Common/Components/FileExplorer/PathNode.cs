using System.Collections.Generic;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    /// <summary>
    /// Describe a file system structure in a graph tree
    /// </summary>
    public class Pathnode
    {
        /// <summary>
        /// The file name
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// The file path
        /// </summary>
        public string FullPath { get; set; }
        /// <summary>
        /// True when this is a folder
        /// False if it is a file
        /// </summary>
        public bool IsFolder { get; set; }
        /// <summary>
        /// The parent folder
        /// </summary>
        public Pathnode Parent { get; set; }
        /// <summary>
        /// The file inside the current folder (if current is a folder)
        /// </summary>
        public List<Pathnode> Children
        {
            // Created on first read, so callers never get null here; reading Children on a file
            // node still allocates an empty list.
            get { return _children ?? (_children = new List<Pathnode>()); }
        }
        private List<Pathnode> _children;
        /// <summary>
        /// The member of the file display type
        /// </summary>
        public ExplorerFileType FileType { get; set; }
        /// <summary>
        /// Pathnode constructor
        /// </summary>
        /// <param name="value">The file (or folder) name</param>
        /// <param name="fullpath">The file path</param>
        public Pathnode(string value, string fullpath)
        {
            Text = value;
            FullPath = fullpath;
        }
        /// <summary>
        /// Add a new file to the current folder structure
        /// </summary>
        /// <param name="value">The file (or folder)</param>
        /// <param name="fullPath">The file path</param>
        /// <returns>The new file (or folder) instance</returns>
        public Pathnode AddChild(string value, string fullPath)
        {
            // Adding the same name twice creates two separate nodes; no duplicate check is made.
            var pathnode = new Pathnode(value, fullPath);
            Children.Add(pathnode);
            // Linking the parent lets Root and FlattenRootLast walk upward from the new node.
            pathnode.Parent = this;

            return pathnode;
        }
        /// <summary>
        /// Get the topmost ancestor, or null when this node has no parent
        /// </summary>
        /// <returns>The root node</returns>
        public Pathnode Root()
        {
            // A top-level node returns null, not itself; the last item of FlattenRootLast gives
            // the top for any node.
            if (Parent == null)
            {
                return null;
            }
            Pathnode node = Parent;
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }
        /// <summary>
        /// Remove all children
        /// </summary>
        public void RemoveAll()
        {
            if (_children != null)
            {
                // Clearing in place also empties any list a caller obtained from Children; the
                // removed nodes keep their Parent link.
                _children.Clear();
            }
            // The next read of Children creates a new empty list.
            _children = null;
        }
        /// <summary>
        /// Enumerate this node and its ancestors, ending with the root
        /// </summary>
        public IEnumerable<Pathnode> FlattenRootLast()
        {
            // Starts with this node, e.g. for a/b/c called on c it yields c, b, a; the walk runs
            // only while enumerated, so Parent changes made before then are seen.
            Pathnode node = this;
            while (node != null)
            {
                yield return node;
                node = node.Parent;
            }
        }
    }
}
