/*
 * Pairs a menu callback with the argument it is invoked with.
 */
using System;

namespace DelveDeeper.Utilities
{
    public class MenuItem
    {
        public MenuHandler callback;
        public Object cbArg;

        public MenuItem(MenuHandler cb, Object cbarg)
        {
            callback = cb;
            cbArg = cbarg;
        }
    }
}
