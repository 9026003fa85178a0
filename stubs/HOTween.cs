// Stand-in for the HOTween tweening library: the menu scripts import its namespace and call nothing in it.
namespace Holoville.HOTween
{
}
