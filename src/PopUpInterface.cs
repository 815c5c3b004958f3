/*
 * Members a pop-up picker must expose: placeholder text, selected index, option strings and a
 * selection callback.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public interface PopUpInterface
    {
        string PopUpPlaceHolder { get; set; }
        int selectedIndex { get; set; }
        List<string> PopUpList { get; set; }
        Action<string> PopUpSelected { get; set; }
    }
}
