-- Stand-in for a shop's data, not the point-of-sale system's: the outlets, the 7% and 19% rates
-- and a few prices and finance rows of organization -1.
DELETE FROM Sites;
DELETE FROM Prices;
DELETE FROM Finances;
DELETE FROM Vats;
INSERT INTO Sites (number, name, vat_level, organization_id) VALUES
    (1, 'Filiale Markt', 1, -1), (2, 'Filiale Bahnhof', 1, -1), (3, 'Café Rathaus', 2, -1);
INSERT INTO Vats (id, factor, label) VALUES (1, 7000000, '7%'), (2, 19000000, '19%');
INSERT INTO Prices (id, value, vat_id) VALUES (1, 0.45, 1), (2, 3.20, 1), (3, 2.50, 2);
INSERT INTO Finances (id, account, vat_id) VALUES (1, '8300', 1), (2, '8400', 2), (3, '8401', 2);
