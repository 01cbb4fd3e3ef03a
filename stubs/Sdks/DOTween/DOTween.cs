// Stand-in for DOTween: the scripts import its namespace and call nothing.
namespace DG.Tweening { class Namespace { } }
