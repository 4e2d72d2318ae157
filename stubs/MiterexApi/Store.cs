// Stand-in for the Miterex server, written from the app's callers (src/Miterex/Services and
// ViewModels). This file holds the in-memory state, the seed loader, the mail folder and the
// money moves; Program.cs maps the HTTP calls onto it. Nothing here is the real server's code.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using Miterex.Shared;
using Miterex.Shared.Dtos;

namespace MiterexApi;

public enum Role { Cliente, Carregador, Master }

public class User
{
    public string Hash = Store.RandomHex(16);
    public string Email = "", Password = "", Nome = "", Telefone = "", Foto = "miterex.png";
    public bool Confirmed;
    public Role Role = Role.Cliente;
    public string? CodigoSeguranca;   // carregadores only: checked on client top-ups
    public User? Master;              // carregadores only: the master who funds them
    public UserAdicionalInfo Info = new();
    public List<Account> Contas = new();
    // Pending e-mailed codes by purpose ("registo", "login"); a new code replaces the old one.
    public Dictionary<string, (string Code, DateTime Expira)> Codes = new();
}

public class Account
{
    public int Id;                 // BalancePayload.ContaId, sent back as transactions?c=
    public int Tipo;               // Miterex.Shared.TipoConta number
    public string Numero = "";
    public decimal Saldo;
    public User Dono = null!;
    public List<Entry> Entries = new();
}

/// <summary>One side of a movement, as seen from one account.</summary>
public record Entry(int TxId, bool Credito, decimal Montante, decimal Depois, DateTime Data,
    string NomeSender, string FotoSender, string NomeReceiver, string FotoReceiver,
    string Descricao, TransactionType Tipo);

public class Entidade { public int Id; public string Nome = "", Foto = ""; }
public class Fatura { public int Id; public Entidade Ent = null!; public string Referencia = "", Descricao = ""; public decimal Montante; public bool Paga; }
public class Pacote { public int Id; public string Hash = Store.RandomHex(8), NomePacote = "", NomeEntidade = "", Foto = ""; public bool Status = true; public DateTime CreatedAt = DateTime.Now; }
public class PayLink { public string PaymentId = "", SessionId = "", Message = ""; public string? Email; public User Maker = null!; public decimal Montante; public DateTime Criado, Expira; public bool Paga; public User? Payer; }
public class Fundo { public string Referencia = "", Hash = ""; public Account Conta = null!; public decimal Montante; public string Descricao = ""; public DateTime Criado; }
public class Session { public string Access = "", Refresh = ""; public User User = null!; public DateTime AccessExpira; }

// Shapes of seed.json (read with the web defaults, so names are case-insensitive).
public record SeedConta(int Tipo, string? Numero, decimal Saldo);
public record SeedUser(string Email, string Password, string Nome, string? Telefone, string? Foto, string? Role,
    string? Master, string? CodigoSeguranca, List<SeedConta>? Contas);
public record SeedFatura(string Referencia, decimal Montante, string? Descricao);
public record SeedEntidade(int Id, string Nome, string? Foto, List<SeedFatura>? Faturas);
public record SeedPacote(int Id, string NomePacote, string NomeEntidade, string? Foto, bool? Status);
public record SeedFile(List<SeedUser>? Users, List<SeedEntidade>? Entidades, List<SeedPacote>? Pacotes);

public class Store
{
    public readonly List<User> Users = new();
    public readonly List<Entidade> Entidades = new();
    public readonly List<Fatura> Faturas = new();
    public readonly List<Pacote> Pacotes = new();
    public readonly Dictionary<string, PayLink> Links = new();
    public readonly Dictionary<string, Fundo> Fundos = new();
    readonly Dictionary<string, Session> byAccess = new(), byRefresh = new();
    int nextAccountId = 1, nextTxId = 1;
    long lastMailTicks;

    public string MailDir = Path.GetFullPath(Environment.GetEnvironmentVariable("MITEREX_MAIL_DIR") ?? "mail");
    public string UploadDir = Path.GetFullPath(Environment.GetEnvironmentVariable("MITEREX_UPLOAD_DIR") ?? "uploads");
    public TimeSpan TokenLife = TimeSpan.FromSeconds(
        int.TryParse(Environment.GetEnvironmentVariable("MITEREX_TOKEN_SECONDS"), out var s) && s > 0 ? s : 3600);
    public static readonly TimeSpan CodeLife = TimeSpan.FromMinutes(15);

    // ---------- seed ----------
    public static Store Load(string path)
    {
        var seed = JsonSerializer.Deserialize<SeedFile>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))
                   ?? throw new InvalidDataException("seed vazio: " + path);
        var st = new Store();
        foreach (var su in seed.Users ?? new())
        {
            var u = new User
            {
                Email = su.Email, Password = su.Password, Nome = su.Nome, Telefone = su.Telefone ?? "",
                Foto = su.Foto ?? "miterex.png", Confirmed = true, CodigoSeguranca = su.CodigoSeguranca,
                Role = Enum.Parse<Role>(su.Role ?? "cliente", ignoreCase: true),
            };
            u.Info.Nome = u.Nome;
            st.Users.Add(u);
            foreach (var sc in su.Contas ?? new() { new SeedConta(1, null, 0) })
                st.OpenAccount(u, sc.Tipo, sc.Numero).Saldo = sc.Saldo;
            if (u.Contas.All(c => c.Tipo != (int)TipoConta.Corrente)) st.OpenAccount(u, (int)TipoConta.Corrente);
        }
        foreach (var su in seed.Users ?? new())
            if (su.Master != null) st.FindUser(su.Email)!.Master = st.FindUser(su.Master) ?? throw new InvalidDataException("master desconhecido: " + su.Master);
        int faturaId = 1;
        foreach (var se in seed.Entidades ?? new())
        {
            var e = new Entidade { Id = se.Id, Nome = se.Nome, Foto = se.Foto ?? "miterex.png" };
            st.Entidades.Add(e);
            foreach (var sf in se.Faturas ?? new())
                st.Faturas.Add(new Fatura { Id = faturaId++, Ent = e, Referencia = sf.Referencia, Montante = sf.Montante, Descricao = sf.Descricao ?? "" });
        }
        foreach (var sp in seed.Pacotes ?? new())
            st.Pacotes.Add(new Pacote { Id = sp.Id, NomePacote = sp.NomePacote, NomeEntidade = sp.NomeEntidade, Foto = sp.Foto ?? "miterex.png", Status = sp.Status ?? true });
        return st;
    }

    // ---------- helpers ----------
    public static string RandomHex(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
    /// <summary>Six digits without a leading zero: RequestValidarRegisto.Otp is an int.</summary>
    public static string NewCode() => RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);

    static readonly NumberFormatInfo Pt = new() { NumberGroupSeparator = " ", NumberDecimalSeparator = ",", NumberGroupSizes = new[] { 3 } };
    static readonly string[] Meses = { "janeiro", "fevereiro", "março", "abril", "maio", "junho", "julho", "agosto", "setembro", "outubro", "novembro", "dezembro" };
    /// <summary>1234.5 gives "1 234,50 ECV", like the app's own "0,00 ECV".</summary>
    public static string Money(decimal v) => v.ToString("#,##0.00", Pt) + " ECV";
    public static string Date(DateTime d) => d.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
    public static string DateLong(DateTime d) => $"{d.Day} de {Meses[d.Month - 1]} de {d.Year}, {d:HH:mm}";
    public static bool ValidAmount(decimal m) => m > 0 && decimal.Round(m, 2) == m;
    public static bool LooksLikeEmail(string? e) => !string.IsNullOrWhiteSpace(e) && e.IndexOf('@') > 0 && e.IndexOf('@') < e.Length - 1 && !e.Contains(' ') && !e.Contains(':');

    public User? FindUser(string? email) => Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
    public User? Confirmed(string? email) => FindUser(email) is { Confirmed: true } u ? u : null;
    public User? ByHash(string? hash) => Users.FirstOrDefault(u => u.Hash == hash);

    public Account OpenAccount(User u, int tipo, string? numero = null)
    {
        var a = new Account { Id = nextAccountId++, Tipo = tipo, Dono = u };
        // Generated numbers: the type digit, then the account id on nine digits (1000000007).
        a.Numero = numero ?? $"{tipo}{a.Id:D9}";
        while (numero == null && Users.SelectMany(x => x.Contas).Any(c => c.Numero == a.Numero)) a.Numero = $"{tipo}{RandomNumberGenerator.GetInt32(0, 1_000_000_000):D9}";
        u.Contas.Add(a);
        return a;
    }

    /// <summary>
    /// The caller's account of type t. The app stores TipoConta.Principal (5) as the active type
    /// right after login and sends it as t= / Tipo; nobody here has a type-5 account, so 5 (and 0,
    /// "nothing chosen") mean the user's main account, Corrente (1), unless a real Principal exists.
    /// </summary>
    public static Account? Conta(User u, int tipo)
    {
        var a = u.Contas.FirstOrDefault(c => c.Tipo == tipo);
        if (a == null && (tipo == (int)TipoConta.Principal || tipo == 0))
            a = u.Contas.FirstOrDefault(c => c.Tipo == (int)TipoConta.Corrente);
        return a;
    }

    /// <summary>QR text "email:accountNumber" (QrCodePage) to that account of that user.</summary>
    public Account? FromQr(string? qr)
    {
        if (string.IsNullOrWhiteSpace(qr)) return null;
        int i = qr.IndexOf(':');
        if (i <= 0) return null;
        var u = Confirmed(qr[..i]);
        string numero = qr[(i + 1)..].Trim();
        return u?.Contas.FirstOrDefault(c => c.Numero == numero);
    }

    // ---------- mail ----------
    /// <summary>Writes one message to MITEREX_MAIL_DIR as "&lt;utc ticks&gt;-&lt;email&gt;.txt" (newest sorts last).</summary>
    public string Mail(string to, string assunto, params string[] linhas)
    {
        Directory.CreateDirectory(MailDir);
        long ticks = Math.Max(DateTime.UtcNow.Ticks, lastMailTicks + 1);
        lastMailTicks = ticks;
        string safe = string.Concat(to.Select(ch => char.IsLetterOrDigit(ch) || ch is '@' or '.' or '-' or '_' or '+' ? ch : '_'));
        string path = Path.Combine(MailDir, $"{ticks}-{safe}.txt");
        File.WriteAllLines(path, new[] { "Para: " + to, "Assunto: " + assunto, "Data: " + DateTime.UtcNow.ToString("u"), "" }.Concat(linhas));
        Console.WriteLine($"[mail] {to}: {assunto} -> {path}");
        return path;
    }

    public void SendCode(User u, string purpose, string assunto)
    {
        string code = NewCode();
        u.Codes[purpose] = (code, DateTime.UtcNow + CodeLife);
        Mail(u.Email, assunto, $"Olá {u.Nome},", "", "Código: " + code, "", $"O código é válido durante {CodeLife.TotalMinutes:0} minutos.");
    }

    /// <summary>True once per code: a matching code is consumed; a wrong one leaves it in place.</summary>
    public static bool UseCode(User u, string purpose, string? code)
    {
        if (!u.Codes.TryGetValue(purpose, out var c) || c.Expira < DateTime.UtcNow || c.Code != code?.Trim()) return false;
        u.Codes.Remove(purpose);
        return true;
    }

    // ---------- tokens ----------
    public Session NewSession(User u)
    {
        var s = new Session { Access = RandomHex(32), Refresh = RandomHex(32), User = u, AccessExpira = DateTime.UtcNow + TokenLife };
        byAccess[s.Access] = s;
        byRefresh[s.Refresh] = s;
        return s;
    }

    public User? FromBearer(string? header)
    {
        if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
        return byAccess.TryGetValue(header[7..].Trim(), out var s) && s.AccessExpira > DateTime.UtcNow ? s.User : null;
    }

    /// <summary>Swaps a known refresh token for a new pair; the old access and refresh tokens die.</summary>
    public Session? Refresh(string? refresh)
    {
        if (refresh == null || !byRefresh.Remove(refresh, out var old)) return null;
        byAccess.Remove(old.Access);
        return NewSession(old.User);
    }

    // ---------- money ----------
    public static RespostaStatus Fail(string m) => new() { Success = false, Message = m };

    /// <summary>
    /// Moves money between two accounts of different users, recording an entry on both sides.
    /// Checks, in order: amount, receiver, not oneself, balance.
    /// </summary>
    public RespostaStatus Move(Account? from, Account? to, decimal montante, string descricao, TransactionType tipo, string ok)
    {
        if (!ValidAmount(montante)) return Fail("Montante inválido.");
        if (from == null) return Fail("Conta não encontrada.");
        if (to == null) return Fail("Utilizador não encontrado.");
        if (from.Dono == to.Dono) return Fail("Não pode enviar dinheiro para si próprio.");
        if (from.Saldo < montante) return Fail("Saldo insuficiente.");
        int tx = nextTxId++;
        var now = DateTime.Now;
        from.Saldo -= montante;
        to.Saldo += montante;
        from.Entries.Add(new Entry(tx, false, montante, from.Saldo, now, "", from.Dono.Foto, to.Dono.Nome, to.Dono.Foto, descricao, tipo));
        to.Entries.Add(new Entry(tx, true, montante, to.Saldo, now, from.Dono.Nome, from.Dono.Foto, "", to.Dono.Foto, descricao, tipo));
        return new RespostaStatus { Success = true, Message = ok, Id = tx, IsEmailValidated = true };
    }

    /// <summary>Pays someone outside the wallet (a merchant, a phone operator): only the debit side.</summary>
    public RespostaStatus PayOut(Account? from, decimal montante, string nome, string foto, string descricao, TransactionType tipo, string ok)
    {
        if (!ValidAmount(montante)) return Fail("Montante inválido.");
        if (from == null) return Fail("Conta não encontrada.");
        if (from.Saldo < montante) return Fail("Saldo insuficiente.");
        int tx = nextTxId++;
        from.Saldo -= montante;
        from.Entries.Add(new Entry(tx, false, montante, from.Saldo, DateTime.Now, "", from.Dono.Foto, nome, foto, descricao, tipo));
        return new RespostaStatus { Success = true, Message = ok, Id = tx, IsEmailValidated = true };
    }

    /// <summary>HomeViewModel shows NomeSender + NomeReceiver, so only the other party's name is filled.</summary>
    public static TransationDto Dto(Entry e) => new()
    {
        Credito = e.Credito,
        Montante = Money(e.Montante),
        NovoMontante = Money(e.Depois),
        CreatedAt = Date(e.Data),
        CreatedAtLong = DateLong(e.Data),
        NomeSender = e.NomeSender, FotoSender = e.FotoSender,
        NomeReceiver = e.NomeReceiver, FotoReceiver = e.FotoReceiver,
        Descricao = e.Descricao,
        TransactionId = $"MTX{e.TxId:D8}",
        Tipo = Describe(e.Tipo),
    };

    public static string Describe(Enum v) =>
        (v.GetType().GetField(v.ToString())?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
            .FirstOrDefault() as System.ComponentModel.DescriptionAttribute)?.Description ?? v.ToString();
}
