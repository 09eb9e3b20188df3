namespace W.Client.Models
{
    /// <summary>
    /// 权限项：名称和是否选中
    /// </summary>
    public class Permission : Selectable
    {
        public string Name { get; set; }

        public Permission(string name, bool isSelected)
        {
            Name = name;
            IsSelected = isSelected;
        }
    }
}
