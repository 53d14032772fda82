/*
 * Delegate type for handlers of a load-file event; a handler receives the sender and a
 * LoadFileEventArgs.
 */
namespace ShogiGUI {
    public delegate void LoadFileEventHandler(object sender, LoadFileEventArgs e);
}
