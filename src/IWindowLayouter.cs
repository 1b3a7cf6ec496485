/*
 * Declares four parameterless layout commands: tiling, stacking, overlaying, and saving the
 * overlaid image.
 */
namespace Agilent.BELDEREX.Analysis.Operation {
    using System.Runtime.CompilerServices;

    public interface IWindowLayouter {

//==========================================<メソッド>
		void LayoutTiling();
		void LayoutStacking();
		void LayoutOverlaying();
		void SaveOverlayingImage();
//==========================================</メソッド>
	}
}
