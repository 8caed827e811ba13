public enum Tier5 : byte
{
    Alpha = 0,
    Beta = 1,
    Gamma = 2,
    Delta = 3,
    Epsilon = 4,
    Zeta = 5,
    Eta = 6,
    Theta = 0,
    Iota = 1,
    Kappa = 2,
    Lambda = 3,
    Mu = 4,
    Nu = 5,
    Xi = 6,
}
