public enum Tier : int {
    Low = 0,
    Mid = 1,
    High = 2,
}
