/*
 * One node of the backend menu tree, with field names matching the server's JSON.
 */
using System.Collections.Generic;

namespace ZALRIREN.Framework.Models
{
    /// <summary>
    /// 菜单项（后台菜单树的一个节点）
    /// </summary>
    public class MenuItem
    {
        public int menu_id { get; set; }
        public string menu_code { get; set; }
        public string menu_name { get; set; }
        public string menu_url { get; set; }
        public string menu_icon { get; set; }
        public string menu_plugin_dll { get; set; }
        public string menu_plugin_name { get; set; }
        public string display_flag { get; set; }
        public string menu_type { get; set; }
        public int parent_id { get; set; }
        public List<MenuItem> children { get; set; }

        /// <summary>
        /// Copies every scalar field but not children, so the target keeps its own subtree.
        /// </summary>
        public void CopyFrom(MenuItem other)
        {
            menu_id = other.menu_id;
            menu_code = other.menu_code;
            menu_name = other.menu_name;
            menu_url = other.menu_url;
            menu_icon = other.menu_icon;
            menu_plugin_dll = other.menu_plugin_dll;
            menu_plugin_name = other.menu_plugin_name;
            display_flag = other.display_flag;
            menu_type = other.menu_type;
            parent_id = other.parent_id;
        }
    }
}
