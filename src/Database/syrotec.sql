-- Main database of the point-of-sale system (connection string syrotec).
CREATE TABLE IF NOT EXISTS Organizations (
    id INT NOT NULL PRIMARY KEY,
    zip_code VARCHAR(10),
    town VARCHAR(100),
    street1 VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS GlobalUsers (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(100) NOT NULL,
    password VARCHAR(100) NOT NULL,
    organization_id INT NOT NULL
);
