// Stand-in for ColorfulLogs: the class GetLifesPopup names in a using alias and never calls.
namespace LazyDuchamp.ColorfulLogs {

	public class ColorfulLogs {
	}
}
