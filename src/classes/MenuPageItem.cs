/*
 * Holds a menu entry's title, icon source and target page type.
 */
using System;

namespace torderex.edu.lb.classes {
    public class MenuPageItem {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
    }
}
