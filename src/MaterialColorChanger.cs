/*
 * The colour changer under the name the buffer displays and buttons use.
 */
public class MaterialColorChanger : MaterialColorChanger_ZALDEFENEdit
{
}
