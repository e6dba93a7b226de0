/*
 * Extends ElementContent with a public integer index that can be read from each box.
 */
using UnityEngine;

public class AT_TaskBox_JDJZ_SD : ElementContent
{
    public int index;
}
