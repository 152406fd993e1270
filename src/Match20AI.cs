// The namespace MatchLeague once lived in; OnlinePrize.cs still imports it.
namespace Match20AI {
}
