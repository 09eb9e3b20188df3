using System.Collections.Generic;

namespace W.Client.Models
{
    /// <summary>
    /// 树节点：编码、名称、描述、父节点和子节点
    /// </summary>
    public class TreeNode
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsExpanded { get; set; }
        public TreeNode Parent { get; set; }
        public List<TreeNode> Children { get; set; } = new List<TreeNode>();

        public TreeNode(string code, string name, string description)
        {
            Code = code;
            Name = name;
            Description = description;
        }

        public TreeNode(string code, string name, string description, bool isExpanded, TreeNode parent)
            : this(code, name, description)
        {
            IsExpanded = isExpanded;
            Parent = parent;
        }
    }
}
