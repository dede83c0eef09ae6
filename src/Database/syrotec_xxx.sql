-- Database of one organization (connection string syrotec_xxx followed by the organization number).
CREATE TABLE IF NOT EXISTS Sites (
    number INT NOT NULL,
    name VARCHAR(100),
    vat_level INT NOT NULL DEFAULT 1,
    organization_id INT NOT NULL,
    PRIMARY KEY (organization_id, number)
);

-- VAT rates; factor is the percentage times 1,000,000 (19% is 19000000).
CREATE TABLE IF NOT EXISTS Vats (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    factor BIGINT NOT NULL,
    label VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS Prices (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    value DECIMAL(10, 2) NOT NULL,
    vat_id INT NOT NULL
);

CREATE TABLE IF NOT EXISTS Finances (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    account VARCHAR(20) NOT NULL,
    vat_id INT NOT NULL
);
