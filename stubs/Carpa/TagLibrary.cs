// Stand-in for the Carpa GAML host platform's TagLibrary, which can't be had here:
// it keeps the host's table of tags, keyed by the name of each registered type.
namespace Carpa.Windows.Gaml
{
    using System;
    using System.Collections.Generic;

    public class TagLibrary
    {
        string name;
        Dictionary<string, Type> tags = new Dictionary<string, Type>();

        public TagLibrary(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// 注册标签
        /// </summary>
        protected void RegisterTag(Type type)
        {
            tags[type.Name] = type;
        }
    }
}
