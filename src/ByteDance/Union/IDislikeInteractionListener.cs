/*
 * Reports a dislike choice by index and option text, or a cancel.
 */
namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
        void OnSelected(int index, string option);

        void OnCancel();
    }
}
