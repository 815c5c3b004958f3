/*
 * A key and display value pair, with a nullable Guid as key.
 */
using System;

namespace ZalmeDex
{
    public class multiselectDropdownModel
    {
        public Guid? key { get; set; }
        public string value { get; set; }
    }
}
