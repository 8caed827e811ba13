public enum Priority5 : byte {
    None = 0,
    Low = 7,
    Normal = 8,
    High = 11,
    Urgent = 14,
    Critical = 15,
}
